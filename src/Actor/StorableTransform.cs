/*
 * Captures a transform's world position, world Euler angles and local scale when constructed, and
 * ReflectOnTransform writes them back. Rotation is kept as three Euler floats rather than a
 * quaternion.
 */
using System;
using UnityEngine;


namespace AlriLin.Actor {
    ///  Converts information on the transform to an entity that can be stored by the SerializableAttribute.
    
    [Serializable]
    public sealed class StorableTransform {
        [SerializeField] readonly Vector3 _position;
        [SerializeField] readonly float _eulerAnglesX;
        [SerializeField] readonly float _eulerAnglesY;
        [SerializeField] readonly float _eulerAnglesZ;
        [SerializeField] readonly Vector3 _scale;

        public StorableTransform(Transform transform) {
            _position = transform.position;
            _eulerAnglesX = transform.eulerAngles.x;
            _eulerAnglesY = transform.eulerAngles.y;
            _eulerAnglesZ = transform.eulerAngles.z;
            _scale = transform.localScale;
        }

        public void ReflectOnTransform(Transform transform) {
            transform.position = _position;
            transform.eulerAngles = new Vector3(_eulerAnglesX, _eulerAnglesY, _eulerAnglesZ);
            // Scale is restored as local scale, so under a parent with a different scale the
            // resulting world size differs.
            transform.localScale = _scale;
        }
    }
}
