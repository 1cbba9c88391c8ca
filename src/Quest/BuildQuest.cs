/*
 * Turns a collection of quest ids into event-watcher receivers. For each id it registers a
 * receiver that completes on the first _event item whose Key equals that id. The collection is
 * read when the watcher invokes its callback, not in the constructor, and the receivers'
 * subscriptions are released on Dispose.
 */
using System;
using System.Collections.Generic;
using UniRx;
using AlriLin.Event;
using AlriLin.Procedure.EventWatcher;

namespace AlriLin.Quest
{

    public class BuildQuest : IDisposable
    {

        private readonly EventWatcher _eventWatcher;
        private readonly CompositeDisposable _compositeDisposable = new CompositeDisposable();
        private FreeEvent<IConvertible, object> _event = new FreeEvent<IConvertible, object>(true);

        public BuildQuest(ICollection<IConvertible> convertible)
        {
            Quests = convertible;
            _eventWatcher = new EventWatcher(bus => { Add(bus, convertible); });
        }

        public IEventWatcher Watcher => _eventWatcher;

        public ICollection<IConvertible> Quests { get; private set; }

        private void Add(IReadOnlyAsyncEventBus<Unit> bus, ICollection<IConvertible> convertible)
        {
            foreach (var item in convertible)
            {
                var id = item;

                bus.Recieve(__ =>
                {
                    // Take(1) ends the wait after the first matching event; Equals(object, object)
                    // compares boxed ids by value, so an int key 3 matches an id of 3.
                    return _event.ReceiveAsObservable.Where(valueEvent => Equals(valueEvent.Key, id)).Take(1).AsUnitObservable(); 
                }).AddTo(_compositeDisposable);
            }
        }

        public void Dispose()
        {
            _compositeDisposable.Dispose();

            if (_eventWatcher == null) return;

            _eventWatcher.Dispose();
        }

    }

}
