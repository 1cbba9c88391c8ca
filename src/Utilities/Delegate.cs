/*
 * Named void delegate types taking zero to two parameters; each GameObject-named variant takes a
 * GameObject as its first parameter.
 */
using UnityEngine;

namespace AlriLin.Utilities
{
    /// <summary>
    /// 名前空間内のデリゲートはすべてAction[T]を特殊化したものと見なす運用の方針とする.
    /// </summary>
    public static class Delegate
    {
        #region Action<T>

        public delegate void BoolDelegate(bool value);

        public delegate void BoolGameObjectDelegate(GameObject gameObject, bool value);

        public delegate void FloatDelegate(float value);

        public delegate void FloatGameObjectDelegate(GameObject gameObject, float value);

        public delegate void KeyCodeDelegate(KeyCode value);

        public delegate void KeyCodeGameObjectDelegate(GameObject gameObject, KeyCode value);

        /// <summary>
        /// Despite the Object name, the parameter is a GameObject rather than System.Object.
        /// </summary>
        public delegate void ObjectDelegate(GameObject value);

        /// <summary>
        /// Both parameters are GameObjects: the first is the usual leading GameObject, the second
        /// is the value.
        /// </summary>
        public delegate void ObjectGameObjectDelegate(GameObject gameObject, GameObject gameObject2);

        public delegate void StringDelegate(string value);

        public delegate void StringGameObjectDelegate(GameObject gameObject, string value);

        /// <summary>
        /// Vector here is Vector2, so these carry two components only.
        /// </summary>
        public delegate void VectorDelegate(Vector2 value);

        public delegate void VectorGameObjectDelegate(GameObject gameObject, Vector2 value);

        public delegate void VoidDelegate();

        public delegate void VoidGameObjectDelegate(GameObject gameObject);

        #endregion
    }
}
