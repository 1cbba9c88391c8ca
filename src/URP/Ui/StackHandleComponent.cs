/*
 * Gives a GameObject its StackHandle.
 */
using UnityEngine;

namespace AlriLin.URP.Ui
{
    [DisallowMultipleComponent]
    public class StackHandleComponent : MonoBehaviour
    {
        public StackHandle Handle { get; } = new StackHandle();
    }
}
