/*
 * Performs one scene change as a cold observable. On subscription it builds a NavigationArgument
 * from the active scene's path, the target and the argument, and pushes it to MovedBeforeProperty.
 * Next it records the target name and runs InitializeSequence. It then pushes LoadBeforeProperty,
 * loads the scene found through PathList.Get and makes it active, pushes LoadAfterProperty, runs
 * SceneLoadingSequence, pushes the same argument to NavigatedProperty and MovedAfterProperty, and
 * completes; an error of a hook or of the load errors the navigation. All of these steps go through
 * the shared NavigationProperties passed to the constructor, so other navigators and listeners
 * observe the same events.
 */
using System;
using UnityEngine.SceneManagement;
using AlriLin.Utilities.Scene;
using UniRx;
using UnityEngine;

namespace AlriLin.Procedure.Scene
{
    /// <summary>
    /// Unity の Scene Navigation を操作するクラス
    /// </summary>
    public class MoveNavigate
    {
        private readonly NavigationProperties _properties;

        public MoveNavigate(NavigationProperties properties)
        {
            _properties = properties;
        }

        public IObservable<Unit> NavigateAsyncAsObservable(string afterScene, object argument, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // Nothing happens until the stream is subscribed, and each subscription runs a full
            // navigation.
            return Observable.Create<Unit>(observer =>
            {
                // The active scene's path becomes BeforeScene. Building the argument also
                // overwrites NavigationArgument's static old scene, latest scene and latest
                // argument.
                var state = new NavigationArgument(CurrentBuildName(), afterScene, argument);

                // シーン遷移イベントをトリガーに発火
                _properties.MovedBeforeProperty.Observer().OnNext(state);

                // シーンの登録をしていなかったら登録
                if (!_properties.RegitedSceneNames.Contains(afterScene))
                {
                    // Each name is recorded once, and this method only ever adds to the list.
                    _properties.RegitedSceneNames.Add(afterScene);
                }

                // 入る前フック
                _properties.InitializeSequence
                           .ExecuteAsObservable(state, __ => state)
                           // 先に入る前フックを発火
                           // 首輪をつけて既にデフォルトのシーンの読み込みを登録している
                           .Do(_ => _properties.LoadBeforeProperty.Observer().OnNext(state))
                           .SelectMany(_ => SceneLoadAsObservable(PathList.Get(afterScene), mode))
                           .Do(_ => _properties.LoadAfterProperty.Observer().OnNext(state))
                           .SelectMany(_ => _properties.SceneLoadingSequence.ExecuteAsObservable(state, __ => state))
                           .Subscribe(_ =>
                            {
                                // Navigated is pushed only after the load and both hook sequences
                                // have emitted, so listeners already find the new scene active.
                                _properties.NavigatedProperty.Observer().OnNext(state);
                                _properties.MovedAfterProperty.Observer().OnNext(state);

                                observer.OnNext(Unit.Default);
                                observer.OnCompleted();
                            }, observer.OnError);

                // Disposable.Empty means disposing the subscription does not cancel a navigation
                // that has already started.
                return Disposable.Empty;
            });
        }

        /// <summary>
        /// The enum member's name is the scene key; a member named Title navigates to "Title".
        /// </summary>
        public IObservable<Unit> NavigateAsyncAsObservable(Enum afterScene, object argument, LoadSceneMode mode = LoadSceneMode.Single) =>
            NavigateAsyncAsObservable(afterScene.ToString(), argument, mode);

        #region using

        /// unity 標準のシーン切替機能を UniRx の IObservable にしたもの
        private static IObservable<Unit> SceneLoadAsObservable(string buildScene, LoadSceneMode mode)
        {
            // シーン遷移後にシーンを登録したオブジェクトを有効にしたい ので
            return SceneManager
                  .LoadSceneAsync(buildScene, mode)
                  .AsObservable().AsUnitObservable()
                  .Do(_ =>
                   {
                       // シーンを有効化
                       var activeScene = AlriLin.Utilities.Scene.SceneUtility.IsScenePath(buildScene) ? SceneManager.GetSceneByPath(buildScene) : SceneManager.GetSceneByName(buildScene);
                       // The scene is looked up by path when buildScene is a path and by name
                       // otherwise. It is made active only after LoadSceneAsync completes, so
                       // objects created afterwards are placed in it.
                       SceneManager.SetActiveScene(activeScene);
                   });
        }

        /// 大本の シーンの遷移フックを登録する
        private IDisposable RegisterSceneLoad(string buildScene, LoadSceneMode mode)
        {
            // ナビゲートフックを登録
            // シーンの遷移を発火元にしたシーンの遷移の条件が作られている
            return _properties.SceneLoadingSequence.Do.Recieve(_ => SceneLoadAsObservable(buildScene, mode));
        }

        /// <summary>
        /// 現在アクティブなシーンのパス名を取得する
        /// </summary>
        private string CurrentBuildName() => SceneManager.GetActiveScene().path;

        #endregion
    }
}
