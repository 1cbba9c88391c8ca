/*
 * String-keyed input guard: Guard returns an IDisposable, Unguard takes one key, and UnguardAll
 * takes none.
 */
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace AlriLin.URP.InputGuard
{
    public interface IGuardService
    {
        IDisposable Guard(string key);

        void Unguard(string key);

        void UnguardAll();
    }
}
