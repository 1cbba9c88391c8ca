/*
 * Gives its GameObject a single Physics2DRaycaster and, on Awake, sets its event mask to every
 * layer except layer 2, Unity's built-in Ignore Raycast layer.
 */
using AlriLin.Utilities.Extends;
using UnityEngine;
using UnityEngine.EventSystems;

namespace AlriLin.Utilities.Cameras
{
    public class Physics2DRaycasterSettings : MonoBehaviour
    {
        private const int IgnoreRaycastLayer = 2;
        private Physics2DRaycaster _raycaster;

        private void Awake()
        {
            _raycaster = gameObject.AddDisallowMultipleComponent<Physics2DRaycaster>();
            ChangeMask(~(1 << IgnoreRaycastLayer));
        }

        /// <summary>
        /// Needs Awake to have run, since that is where the raycaster this writes to is created.
        /// </summary>
        public void ChangeMask(LayerMask layerMask)
        {
            _raycaster.eventMask = layerMask;
        }
    }
}
