/*
 * Holds a three-valued result status: none, success or failure.
 */
namespace AlriLin.Utilities
{
    /// <summary>
    /// 処理結果の種類.
    /// </summary>
    public static class ResultStatus
    {
        public enum Status
        {
            None,
            Success,
            Failure,
        }
    }
}
