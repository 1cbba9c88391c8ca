/*
 * Collects serializers on demand: reading Serializables publishes an add action, and each
 * subscriber to AddSerializableAsObsavable that calls it contributes its serializer.
 */
using AlriLin.Event;
using System;
using System.Collections.Generic;

namespace AlriLin.Semantic
{

    public class Handler : IHandler
    {

        public SubjectProperty<Action<ISerializer>> SubjectProperty = new SubjectProperty<Action<ISerializer>>();

        public List<ISerializer> Serializables
        {
            get
            {
                // A new list is built on every read and holds only serializers passed to the
                // published action.
                var list = new List<ISerializer>();
                SubjectProperty.Observer().OnNext((serializable) => { list.Add(serializable); });
                return list;
            }
        }

        public IObservable<Action<ISerializer>> AddSerializableAsObsavable()
        {
            return SubjectProperty.AsObservable;
        }

    }

}
