/*
 * Extension methods for Transform.
 */
using UnityEngine;

namespace AlriLin.Utilities.Extends
{
    public static class TransformExtends
    {
        /// <summary>
        /// ワールド座標のYだけを変える
        /// </summary>
        public static void SetPositionY(this Transform self, float y)
        {
            // Transform.position returns a copy of the Vector3 struct, so the changed copy must be
            // written back; assigning position.y on the Transform directly does not compile.
            var position = self.position;
            position.y = y;
            self.position = position;
        }
    }
}
