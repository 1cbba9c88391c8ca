/*
 * Extension methods that use a List as a stack: the head (index 0) is the top, the tail the bottom.
 */
using System.Collections.Generic;

namespace AlriLin.Utilities.Extends
{
    public static class ListExtends
    {
        /// <summary>
        /// 先頭(スタックの一番上)を返す
        /// </summary>
        public static T Peek<T>(this List<T> self)
        {
            return self[0];
        }

        /// <summary>
        /// 先頭(スタックの一番上)に積む
        /// </summary>
        public static void AddHead<T>(this List<T> self, T item)
        {
            self.Insert(0, item);
        }

        /// <summary>
        /// 末尾(スタックの一番下)に積む
        /// </summary>
        public static void AddTail<T>(this List<T> self, T item)
        {
            self.Add(item);
        }

        /// <summary>
        /// 先頭(スタックの一番上)を取り除く
        /// </summary>
        public static void DeleteHead<T>(this List<T> self)
        {
            self.RemoveAt(0);
        }

        public static bool IsEmpty<T>(this List<T> self)
        {
            return self.Count == 0;
        }
    }
}
