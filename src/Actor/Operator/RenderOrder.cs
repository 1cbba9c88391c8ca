/*
 * Stores a sorting order clamped to 0–10 and copies it onto the renderers under a target; setting
 * OrderInLayer to 15 stores 10, and -3 stores 0.
 */
using System;
using UnityEngine;

namespace AlriLin.Actor.Operator {
    ///  This class is used to specify the rendering order in the same layer.
    [Serializable]
    public class RenderOrder {
        [SerializeField] private int _orderInLayer;
        public int OrderInLayer {
            get { return _orderInLayer; }
            set { _orderInLayer = Mathf.Clamp(value, MinOrder, MaxOrder); }
        }
        public const int MinOrder = 0;
        public const int MaxOrder = 10;

        public void OrderInLayerAll(GameObject target) {
            // Covers the target itself and its active descendants, because inactive children are
            // skipped by default.
            var renderers = target.GetComponentsInChildren<Renderer>();
            if (renderers == null) {
                return;
            }
            foreach (var childRenderer in renderers) {
                childRenderer.sortingOrder = _orderInLayer;
            }
        }
    }
}
