/*
 * Thrown when no screen prefab exists at the given Resources path.
 */
using System;

namespace AlriLin.URP.Screen
{
    public class ScreenPrefabMissingException : Exception
    {
        public ScreenPrefabMissingException(string message) : base(message)
        {
        }
    }
}
