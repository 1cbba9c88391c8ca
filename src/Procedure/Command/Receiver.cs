/*
 * Holds a counter and writes it to the Unity console, giving commands something to act on.
 */
#pragma warning disable S2696
using System;
using UnityEngine;

namespace AlriLin.Procedure.Command
{
    public class Receiver
    {
        public int Count { get; set; }

        public void Display()
        {
            Debug.Log($"Action!\t{Count}");
        }
    }
}
