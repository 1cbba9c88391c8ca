/*
 * Loads several scenes as one navigation. On subscription it attaches a loader to
 * SceneLoadingSequence.Do for each enum and mode pair and builds a multi-scene NavigationArgument
 * from the active scene's path. It then pushes MovedBefore, runs InitializeSequence followed by
 * SceneLoadingSequence, detaches the loaders, pushes Navigated, and completes; on an error it
 * detaches the loaders and errors. Scene names come from the enum members' names, and any scene
 * already loaded under that name is not loaded again.
 */
#pragma warning disable S2743
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using AlriLin.Utilities.Scene;
using UniRx;

namespace AlriLin.Procedure.Scene
{
    /// <summary>
    /// Unity の Scene Navigation を操作するクラス
    /// </summary>
    public class MultiMoveNavigate
    {
        private readonly NavigationProperties _properties;

        public MultiMoveNavigate(NavigationProperties properties)
        {
            _properties = properties;
        }

        public IObservable<Unit> NavigateAsyncAsObservable(IList<Tuple<Enum, LoadSceneMode>> sceneList, object argument)
        {
            return Observable.Create<Unit>(observer =>
            {
                var disposable = new CompositeDisposable();

                // ビルド名に変換して登録
                foreach (var tuple in sceneList)
                {
                    // Each loader is attached before the sequences run, and its registration
                    // handle is added to disposable.
                    AddScene(tuple, disposable);
                }

                var beforeSceneName = CurrentBuildName();
                // The two-argument constructor marks the argument as multi-scene with no
                // AfterScene and leaves NavigationArgument's static scene names unchanged.
                var state = new NavigationArgument(beforeSceneName, argument);

                // シーン遷移イベントをトリガーに発火
                _properties.MovedBeforeProperty.Observer().OnNext(state);

                // 入る前フック
                _properties.InitializeSequence
                           .ExecuteAsObservable(state, __ => state)
                           .SelectMany(_ => _properties.SceneLoadingSequence.ExecuteAsObservable(state, __ => state))
                           .Subscribe(_ =>
                            {
                                disposable.Dispose();

                                // The same argument goes on, so a ReplaceArgument done during the
                                // hooks reaches Navigated listeners.
                                _properties.NavigatedProperty.Observer().OnNext(state);

                                observer.OnNext(Unit.Default);
                                observer.OnCompleted();
                            }, e =>
                            {
                                disposable.Dispose();
                                observer.OnError(e);
                            });

                // Disposing the subscription does not cancel a navigation that has already
                // started.
                return Disposable.Empty;
            });
        }

        #region using

        /// <summary>
        /// unity 標準のシーン切替機能を UniRx の Reactive にしたもの
        /// </summary>
        private static IObservable<Unit> SceneLoadAsObservable(string buildScene, LoadSceneMode mode)
        {
            // Scenes already loaded are matched by name and skipped with an immediate Unit; with
            // Title loaded and Stage not, only Stage is loaded.
            return LoadedScene(buildScene) ? Observable.ReturnUnit() : SceneManager.LoadSceneAsync(buildScene, mode).AsObservable().AsUnitObservable();
        }

        /// <summary>
        /// 現在アクティブなシーンのパス名を取得する
        /// </summary>
        private string CurrentBuildName() => SceneManager.GetActiveScene().path;

        /// <summary>
        /// 大本の シーンの遷移フックを登録する
        /// </summary>
        private void AddScene(Tuple<Enum, LoadSceneMode> tuple, CompositeDisposable disposable)
        {
            // ナビゲートフックを登録
            // シーンの遷移を発火元にしたシーンの遷移の条件が作られている
            _properties.SceneLoadingSequence.Do.Recieve(_ => SceneLoadAsObservable(tuple.Item1.ToString(), tuple.Item2)).AddTo(disposable);
        }

        /// <summary>
        /// シーンがすでに読み込み済みかどうか
        /// </summary>
        private static bool LoadedScene(string sceneName) => SceneManager.GetSceneByName(sceneName).isLoaded;

        #endregion
    }
}
