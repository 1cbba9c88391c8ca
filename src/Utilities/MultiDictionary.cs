using System.Collections.Generic;

namespace AlriLin.Utilities
{
    /// <summary>
    /// 1つのキーに複数の値を持つ辞書
    /// </summary>
    public class MultiDictionary<TKey, TValue> : Dictionary<TKey, List<TValue>>
    {
    }
}
