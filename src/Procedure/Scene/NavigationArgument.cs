/*
 * Carries one scene change: the scene left, the scene targeted and an argument. The most recent
 * values are mirrored in static fields that any code can read through LatestArgument, LatestScene
 * and OldScene. Setting Argument publishes the instance on the navigation replace bus, while
 * ReplaceArgument changes the value without publishing.
 */
#pragma warning disable S2325
using AlriLin.Utilities.Extends;
using AlriLin.Utilities.Scene;
using UnityEngine.SceneManagement;
using AlriLin.Hook;
using UniRx;

namespace AlriLin.Procedure.Scene
{
    public class NavigationArgument : INavigationArgument, INavigationArgumentHook, INavigationArgumentScene, INavigationArgumentObject
    {
        private object _argument;

        /// <summary>
        /// These fields are shared by every instance, and each constructor or Argument write
        /// overwrites them with its own values.
        /// </summary>
        private static object LatestObject;
        private static string LatestSceneName;
        private static string OldSceneName;

        public NavigationArgument(string beforeScene, string afterScene, object argument)
        {
            OldSceneName = BeforeScene = beforeScene;
            LatestSceneName = AfterScene = afterScene;
            Argument = argument;
        }

        /// <summary>
        /// An anonymous before scene is stored empty, which IsBeforeSceneAnonymous reads.
        /// </summary>
        public NavigationArgument(object argument, string beforeScene, string afterScene, bool isAnonymousBefore)
            : this(isAnonymousBefore ? string.Empty : beforeScene, afterScene, argument)
        {
        }

        /// <summary>
        /// The multi-scene form leaves AfterScene null and does not touch the static scene names.
        /// </summary>
        public NavigationArgument(string beforeScene, object argument)
        {
            BeforeScene = beforeScene;
            IsMultiScene = true;
            Argument = argument;
        }

        public bool IsMultiScene { get; }

        public bool IsBeforeSceneAnonymous => BeforeScene == string.Empty;

        public object Argument
        {
            get => _argument;
            set
            {
                LatestObject = _argument = value;
                // The publish is started with an empty Subscribe and is not awaited.
                NavigationHooker.NavigationArgumentReplaceAsyncEventBus.PublishAsyncAsObservable(this).Subscribe();
            }
        }

        public static object LatestArgument => LatestObject;

        public static string LatestScene => LatestSceneName;

        public static string OldScene => OldSceneName;

        public string BeforeScene { get; }

        public string AfterScene { get; }

        public object ReplaceArgument(object obj)
        {
            // Unlike the setter, this publishes nothing, so calling it from a replace-bus handler
            // does not publish again.
            return LatestObject = _argument = obj;
        }
    }
}
