using System;
using UniRx;

namespace AlriLin.Semantic
{
    /// <summary>
    /// Data for active record.
    /// </summary>
    public interface IActiveRecord<T> where T : class
    {
        IObservable<Unit> SaveAsObservable();

        IObservable<Unit> LoadAsObservable();
    }
}
