/*
 * Base for records that write their registered serializers to a binary stream and read them back.
 * Subclasses supply Saving and Loading, which hand a writer or reader to the given action. This
 * class wraps them with validation, start and end hooks on ActiveRecordHooker, and a Serializer
 * keyed "ActiveRecord" that is fed from the Handler's serializer list.
 */
using AlriLin.Hook;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniRx;
using UnityEngine;

namespace AlriLin.Semantic
{

    [Serializable]
    public abstract class ActiveRecord<T> : IActiveRecord<T>, IDisposable where T : class
    {

        private const string SerializeKey = "ActiveRecord";

        /// <summary>
        /// Nothing is written unless the implementation invokes the action with its writer, and the
        /// returned observable's outcome decides whether the save succeeds or errors.
        /// </summary>
        protected abstract IObservable<Unit> Saving(Action<BinaryWriter> action);

        protected abstract IObservable<Unit> Loading(Action<BinaryReader> action);

        protected List<IValidation> SaveValidations = new List<IValidation>();
        protected List<IValidation> LoadValidations = new List<IValidation>();

        protected CompositeDisposable CompositeDisposable = new CompositeDisposable();

        private readonly Handler _handler = new Handler();

        #region IActiveRecord<T>

        public IHandler Handler => _handler;

        public IObservable<Unit> SaveAsObservable()
        {
            // Validations run when SaveAsObservable is called, not at subscription, so every
            // subscription to the returned observable reuses this result. With no validations, All
            // returns true.
            var isSuccess = SaveValidations.All(validation => validation.Valid(this));

            return Observable.Create<Unit>(observer =>
            {
                if (isSuccess == true)
                {
                    ActiveRecordHooker.SaveStart.Observer().OnNext(Unit.Default);

                    // Returning the inner subscription means disposing the outer one also stops
                    // Saving.
                    return Saving(binaryWriter =>
                    {
                        Serializing(binaryWriter);

                    }).Subscribe(unit =>
                    {
                        observer.OnNext(unit);

                        // On success SaveEnd fires after the observer's OnNext; on failure it
                        // fires before OnError.
                        ActiveRecordHooker.SaveEnd.Observer().OnNext(Unit.Default);

                        observer.OnCompleted();
                    }, exception =>
                    {
                        ActiveRecordHooker.SaveEnd.Observer().OnNext(Unit.Default);

                        observer.OnError(exception);
                    });
                }
                else
                {
                    // A failed validation is thrown only when the returned observable is
                    // subscribed.
                    throw new ValidationException();
                }
            });
        }

        public IObservable<Unit> LoadAsObservable()
        {
            var isSuccess = LoadValidations.All(validation => validation.Valid(this));

            return Observable.Create<Unit>(observer =>
            {
                if (isSuccess == true)
                {
                    ActiveRecordHooker.LoadStart.Observer().OnNext(Unit.Default);

                    return Loading(binaryReader =>
                    {
                        Deserializing(binaryReader);

                    }).Subscribe(__ =>
                    {
                        // Unlike saving, LoadEnd fires before the observer's OnNext.
                        ActiveRecordHooker.LoadEnd.Observer().OnNext(Unit.Default);

                        observer.OnNext(Unit.Default);
                        observer.OnCompleted();
                    }, exception =>
                    {
                        ActiveRecordHooker.LoadEnd.Observer().OnNext(Unit.Default);

                        observer.OnError(exception);
                    });
                }
                else
                {
                    throw new ValidationException();
                }
            });
        }

        #endregion

        /// <summary>
        /// Skips validation, hooks and Saving, and writes straight to the given stream.
        /// </summary>
        public void DebugSaving(BinaryWriter binaryWriter)
        {
            Serializing(binaryWriter);
        }

        /// <summary>
        /// Skips validation, hooks and Loading.
        /// </summary>
        public void DebugLoading(BinaryReader binaryReader)
        {
            Deserializing(binaryReader);
        }

        private void Serializing(BinaryWriter binaryWriter)
        {
            var serialize = new Serializer(SerializeKey);
            serialize.Serializers = _handler.Serializables;
            serialize.Write();
            serialize.Export(binaryWriter);
        }

        private void Deserializing(BinaryReader binaryReader)
        {
            // Each read of Serializables publishes through Handler again and builds a new list, so
            // the constructor and the Serializers property receive separately collected lists.
            var serialize = new Serializer(SerializeKey, binaryReader, _handler.Serializables);
            serialize.Serializers = _handler.Serializables;
            serialize.Read();
        }

        public void Dispose()
        {
            CompositeDisposable.Dispose();
        }

    }

}
