/*
 * Helpers for scene names and paths.
 */
using System;

namespace AlriLin.Utilities.Scene
{
    public static class SceneUtility
    {
        /// <summary>
        /// シーンのパス(".unity"で終わる)ならtrue
        /// </summary>
        public static bool IsScenePath(string scene)
        {
            return scene != null && scene.EndsWith(".unity", StringComparison.Ordinal);
        }
    }
}
