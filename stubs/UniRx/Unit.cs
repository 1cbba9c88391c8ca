// Stand-in for UniRx's Unit and TimeInterval<T>: the plain value types the AlriLin callers use.
using System;

namespace UniRx
{
    /// <summary>
    /// ToString is not overridden here, so a Unit prints its type name; UniRx's Unit prints "()".
    /// </summary>
    [Serializable]
    public struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = new Unit();

        public bool Equals(Unit other)
        {
            return true;
        }

        public override bool Equals(object obj)
        {
            return obj is Unit;
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }

    public struct TimeInterval<T>
    {
        public TimeInterval(T value, TimeSpan interval)
        {
            Value = value;
            Interval = interval;
        }

        public T Value { get; }

        public TimeSpan Interval { get; }
    }
}
