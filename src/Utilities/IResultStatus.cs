/*
 * Processing-result contract returning a ResultStatus.Status and exposing its owner object.
 */
using UniRx;

namespace AlriLin.Utilities
{
    /// <summary>
    /// 処理結果.
    /// </summary>
    public interface IResultStatus
    {
        ResultStatus.Status GetStatus();
        object Owner { get; }
    }
}
