using UnityEngine;

namespace AlriLin.Gesture
{
    /// <summary>
    /// スマホ/PC実機で実行した場合に、オブジェクトを一つしか触れないようにする
    /// </summary>
    public static class InputController
    {
        /// <summary>
        /// 一本のみかどうか取得
        /// </summary>
        public static int TouchCount()
        {
#if UNITY_EDITOR
            return GetTouchCount(false);
#else
             return GetTouchCount(true);
#endif
        }
        private static int GetTouchCount(bool realTouch)
        {
            var touchCount = 0;
            if (realTouch)
                touchCount = Input.touchCount;
            else
            {
                if (Input.GetMouseButton(0)||Input.GetMouseButtonUp(0))
                    touchCount = 1;
            }
            return touchCount;
        }
    }
}
