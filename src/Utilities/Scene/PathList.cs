/*
 * Finds a scene's path in the build list by its name.
 */
using System.IO;
using UnityEngine.SceneManagement;

namespace AlriLin.Utilities.Scene
{
    public static class PathList
    {
        /// <summary>
        /// ビルド設定のシーンから、ファイル名(拡張子なし)がnameのパスを返す。無ければnameを返す
        /// </summary>
        public static string Get(string name)
        {
            for (var i = 0; i < SceneManager.sceneCountInBuildSettings; i++)
            {
                var path = UnityEngine.SceneManagement.SceneUtility.GetScenePathByBuildIndex(i);
                if (Path.GetFileNameWithoutExtension(path) == name)
                {
                    return path;
                }
            }

            return name;
        }
    }
}
