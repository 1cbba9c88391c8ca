// Stand-in for UniRx's frame-based factories: they run on the engine's frame loop (EngineHost.AddFrameCallback)
// and its clock (Time.realtimeSinceStartup), never on other threads or timers.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static partial class Observable
    {
        // Float clock error allowance, far below one frame, so a due time of whole frames falls on that frame.
        private const double ClockTolerance = 1e-4;

        /// <summary>Time.frameCount on every frame.</summary>
        public static IObservable<long> EveryUpdate()
        {
            return Create<long>(observer => EngineHost.AddFrameCallback(() => observer.OnNext(Time.frameCount)));
        }

        public static IObservable<Unit> NextFrame()
        {
            return Create<Unit>(observer => EngineHost.AddFrameCallback(() =>
            {
                observer.OnNext(Unit.Default);
                observer.OnCompleted();
            }));
        }

        /// <summary>One 0L on the first frame at or after dueTime, then completion: Interval's first tick.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return Interval(dueTime).Take(1);
        }

        /// <summary>0, 1, 2, ... once every period (at most once a frame).</summary>
        public static IObservable<long> Interval(TimeSpan period)
        {
            return Create<long>(observer =>
            {
                var due = Time.realtimeSinceStartup + period.TotalSeconds;
                var count = 0L;
                return EngineHost.AddFrameCallback(() =>
                {
                    if (Time.realtimeSinceStartup + ClockTolerance >= due)
                    {
                        due += period.TotalSeconds;
                        observer.OnNext(count++);
                    }
                });
            });
        }

        /// <summary>
        /// Runs the enumerator one step at once and then one step a frame; a yielded IEnumerator runs to its end
        /// before its parent goes on. Emits one Unit at the end and completes (and one Unit per step if
        /// publishEveryYield). Disposing stops it.
        /// </summary>
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine, bool publishEveryYield = false)
        {
            return Create<Unit>(observer =>
            {
                var stack = new Stack<IEnumerator>();
                stack.Push(coroutine());

                // Runs until the next plain yield; false once the coroutine has ended or failed.
                bool Step()
                {
                    while (stack.Count > 0)
                    {
                        var top = stack.Peek();
                        bool hasNext;
                        try
                        {
                            hasNext = top.MoveNext();
                        }
                        catch (Exception exception)
                        {
                            observer.OnError(exception);
                            return false;
                        }

                        if (!hasNext)
                        {
                            stack.Pop();
                        }
                        else if (top.Current is IEnumerator nested)
                        {
                            stack.Push(nested);
                        }
                        else
                        {
                            if (publishEveryYield)
                            {
                                observer.OnNext(Unit.Default);
                            }

                            return true;
                        }
                    }

                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                    return false;
                }

                return Step() ? EngineHost.AddFrameCallback(() => Step()) : null;
            });
        }
    }
}
