/*
 * Transition curtain contract exposing one read-write float, Range.
 */
using UnityEngine.UI;

namespace AlriLin.URP.Transition
{
    /// <summary>
    /// 画面遷移時に表示する暗幕.
    /// </summary>
    public interface ITransitioner
    {
        float Range { get; set; }
    }
}
