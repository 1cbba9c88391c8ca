using UnityEngine;
using AlriLin.Procedure.Scene;
using UniRx;
using AlriLin.Event;
using AlriLin.Utilities.Extends;
using Object = UnityEngine.Object;

namespace AlriLin.Hook
{
    /// <summary>
    /// NavigationとHookerを、仲介するクラス
    /// </summary>
    public static class NavigationHooker
    {
        /// <summary>
        /// ナビゲーションArgumentの値を書き換えるHookerは、これを使用する
        /// </summary>
        public static readonly AsyncEventBus<INavigationArgumentHook> NavigationArgumentReplaceAsyncEventBus =
            new AsyncEventBus<INavigationArgumentHook>();
    }
}
