/*
 * Holds one public, settable Func<T> per type argument T.
 */
using System;
using UnityEngine;

namespace AlriLin.Utilities
{
    public static class GenericCache<T>
    {
        public static Func<T> Cache;
    }
}
