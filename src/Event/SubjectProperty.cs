/*
 * Wraps one Subject as an event. Observer pushes values, AsObservable relays every value, and
 * TakeOnceAsObservable completes after the first value.
 */
using System;
using UniRx;

namespace AlriLin.Event
{
    /// <summary>
    /// ストリーム表現専用。Event<T>としても使用できる
    /// </summary>
    /// <typeparam name="TArgs"></typeparam>
    public class SubjectProperty<TArgs> : IReadOnlySubjectProperty<TArgs>, IExecuteSubjectProperty<TArgs>
    {
        private readonly Subject<TArgs> _subject = new Subject<TArgs>();

        public IObservable<TArgs> AsObservable => _subject;

        public IObservable<TArgs> TakeOnceAsObservable => _subject.Take(1);

        /// <summary>
        /// Each access builds a new Publish().RefCount() pair, so sharing holds only among
        /// subscribers of the same returned observable.
        /// </summary>
        public IObservable<TArgs> ToHotAsObservable => _subject.Publish().RefCount();

        public IObserver<TArgs> Observer()
        {
            return _subject;
        }
    }
}
