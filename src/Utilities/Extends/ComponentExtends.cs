/*
 * Extension methods for Component.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace AlriLin.Utilities.Extends
{
    public static class ComponentExtends
    {
        /// <summary>
        /// targetを非アクティブにしてから破棄する
        /// </summary>
        public static void DestroyWithInactive(this Component self, GameObject target)
        {
            // Deactivating first takes the object out of play at once, since Destroy only takes
            // effect at the end of the frame.
            target.SetActive(false);
            Object.Destroy(target);
        }
    }
}
