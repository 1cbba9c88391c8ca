/*
 * Keeps one shared static list of Tfsm instances, each paired with a name. Once Initialize has
 * run, a timer removes every entry whose Tfsm compares equal to null every NullCheckInterval
 * seconds.
 */
#pragma warning disable S2696
using System;
using System.Collections.Generic;
using AlriLin.Procedure.Tfsm;
using UniRx;
using UnityEngine;

namespace AlriLin.Hook
{
    /// NavigationHook の Tfsm ver
    public static class TfsmHooker
    {
        public static List<Tuple<Tfsm, string>> List = new List<Tuple<Tfsm, string>>();

        /// <summary>
        /// Seconds between two pruning passes over List.
        /// </summary>
        private const float NullCheckInterval = 2F;

        private static bool _isInitialized;

        /// ※引数 name は便宜上付けられた名前
        public static void Create(string name, Tfsm tfsm)
        {
            List.Add(new Tuple<Tfsm, string>(tfsm, name));

            if (!_isInitialized)
            {
                Initialize();
            }
        }

        public static void Remove(Tfsm tfsm)
        {
            List.RemoveAll(tuple => tuple.Item1 == tfsm);
        }

        /// 定期的に null チェックを行う
        public static void Initialize()
        {
            // The subscription handle is discarded, so nothing here stops the timer once it has
            // started.
            Observable.Interval(TimeSpan.FromSeconds(NullCheckInterval)).Subscribe(_ =>
                       {
                           List.RemoveAll(tuple => tuple.Item1 == null);
                       });

            _isInitialized = true;
        }
    }
}
