/*
 * Separates a SubjectProperty's subscribing side, which offers three observable views, from its
 * executing side, which hands out the observer that pushes values.
 */
using System;

namespace AlriLin.Event
{
    /// <summary>
    /// SubjectProperty の購読側
    /// </summary>
    public interface IReadOnlySubjectProperty<TArgs>
    {
        IObservable<TArgs> AsObservable { get; }

        IObservable<TArgs> TakeOnceAsObservable { get; }

        IObservable<TArgs> ToHotAsObservable { get; }
    }

    /// <summary>
    /// SubjectProperty の発行側
    /// </summary>
    public interface IExecuteSubjectProperty<TArgs>
    {
        IObserver<TArgs> Observer();
    }
}
