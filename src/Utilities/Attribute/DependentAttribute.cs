/*
 * Class-level attribute storing the types passed to it, in order, as DependentTypes; with no
 * arguments it holds an empty array.
 */
using System;
using UnityEngine;

namespace AlriLin.Utilities.Attribute
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DependentAttribute : PropertyAttribute
    {
        public DependentAttribute(params Type[] type)
        {
            DependentTypes = type;
        }

        public Type[] DependentTypes { get; private set; }
    }
}
