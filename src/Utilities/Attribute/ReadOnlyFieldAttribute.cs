/*
 * Marker attribute for serialized fields, carrying no data of its own.
 */
using UnityEngine;

namespace AlriLin.Utilities.Attribute
{
    public class ReadOnlyFieldAttribute : PropertyAttribute {}
}
