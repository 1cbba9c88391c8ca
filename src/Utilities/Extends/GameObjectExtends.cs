/*
 * Extension methods for GameObject.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AlriLin.Utilities.Extends
{
    public static class GameObjectExtends
    {
        /// <summary>
        /// 既にあるコンポーネントを返し、無ければ追加する
        /// </summary>
        public static T AddDisallowMultipleComponent<T>(this GameObject self) where T : Component
        {
            var component = self.GetComponent<T>();
            // ScreenPresenterBase.Handle depends on this returning the existing
            // StackHandleComponent instead of adding another.
            return component != null ? component : self.AddComponent<T>();
        }

        /// <summary>
        /// 名前から"(Clone)"を取り除く
        /// </summary>
        public static void RemoveCloneName(this GameObject self)
        {
            // Every occurrence is removed, so a copy of a copy, named "A(Clone)(Clone)", becomes
            // "A".
            self.name = self.name.Replace("(Clone)", string.Empty);
        }

        /// <summary>
        /// Resourcesのpathにあるプレファブを生成し、そのTを返す
        /// </summary>
        /// <exception cref="ArgumentNullException">プレファブ(またはそのT)が無い</exception>
        public static T ResourceLoad<T>(this GameObject self, string path) where T : Component
        {
            var prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                // A missing prefab is reported as an ArgumentNullException on path, since
                // Resources.Load gives null for it.
                throw new ArgumentNullException(nameof(path), $"{path}にプレファブがありません");
            }

            var instance = Object.Instantiate(prefab);
            var component = instance.GetComponent<T>();
            if (component == null)
            {
                // The instance is destroyed before throwing, so a failed load leaves no object
                // behind.
                Object.Destroy(instance);
                throw new ArgumentNullException(nameof(path), $"{path}のプレファブに{typeof(T).Name}がありません");
            }

            return component;
        }
    }
}
