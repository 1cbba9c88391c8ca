using AlriLin.DI;
using System;
using UnityEngine;

namespace AlriLin.Hook
{
    /// <summary>
    /// Base for the hook components found in hook prefabs. ManagerHooker sorts them by
    /// LoadingOrder, removes those with CanLoading false, and calls Hook with the hook object and
    /// the manager.
    /// </summary>
    public abstract class Hooker : MonoBehaviour, IComparable<Hooker>
    {
        /// <summary>
        /// ロードされる順序
        /// <para>数値が低いほどに優先的に読み込まれる</para>
        /// </summary>
        [Header("ロード順。数値が低いほど優先される")]
        [SerializeField]
        private int _loadingOrder;

        public int LoadingOrder => _loadingOrder;

        /// <summary>
        /// ロードされるかどうか
        /// <para>falseにすることで、フックを外すことができるので、使い勝手がよくなるかも</para>
        /// </summary>
        public bool CanLoading = true;

        public int CompareTo(Hooker other)
        {
            if (ReferenceEquals(this, other)) return 0;
            if (ReferenceEquals(null, other)) return 1;
            // Sorting is ascending, so 0 runs before 5. Array.Sort is unstable, so hookers with
            // equal orders run in no fixed order.
            return _loadingOrder.CompareTo(other._loadingOrder);
        }

        public abstract void Hook(object present, object manager);
    }
}
