/*
 * Reads one attribute of type T from type t, returning null when t has none.
 */
using System;
using System.Reflection;

namespace AlriLin.Utilities.Attribute
{
    public static class CustomAttributer
    {
        public static T GetAttribute<T>(Type t) where T : System.Attribute
        {
            return (T)System.Attribute.GetCustomAttribute(t, typeof(T));
        }
    }
}
