/*
 * Static front end over one shared Binder. BindToManager and BindToModule return an existing or
 * newly created manager or module, and throw MissingDeleteException when none results.
 * DeleteManager and DeleteModule return observables that do their lookup and destroy only when
 * subscribed. On success they emit one Unit and complete; when the target is not found they send
 * MissingDeleteException as an error. GetRootObject exposes the shared root object and creates it
 * if needed.
 */
using System;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AlriLin.DI
{
    public static class Container
    {
        private static readonly Binder Binder = new Binder();

        /// <summary>
        /// Thrown, or sent through OnError, whenever a bind or delete has nothing to act on.
        /// </summary>
        public class MissingDeleteException : Exception
        {
        }

        public static TManager BindToManager<TManager>() where TManager : BaseManager
        {
            var manager = Binder.AutomaticFetchOfManager<TManager>();

            if (manager == null)
            {
                throw new MissingDeleteException();
            }

            return manager;
        }

        public static TModule BindToModule<TModule>(BaseManager manager) where TModule : Component
        {
            TModule module = Binder.AutomaticFetchOfModule<TModule>(manager);

            if (manager == null || !module)
            {
                throw new MissingDeleteException();
            }

            return module;
        }

        public static IObservable<Unit> DeleteManager<TManager>() where TManager : BaseManager
        {
            return Observable.Create<Unit>(observer =>
            {
                // Runs on each subscription, so subscribing twice repeats the lookup and destroy.
                var manager = Binder.FetchOfManager<TManager>();

                if (manager != null)
                {
                    Object.Destroy(manager.gameObject);
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                }
                else
                {
                    observer.OnError(new MissingDeleteException());
                }

                // There is nothing to cancel, because the work is finished before this returns.
                return Disposable.Create(() => { });
            });
        }

        public static IObservable<Unit> DeleteModule<TManager, TModule>()
            where TManager : BaseManager
            where TModule : Component
        {
            return Observable.Create<Unit>(observer =>
            {
                var manager = Binder.FetchOfManager<TManager>();
                // FetchOfManager never creates a manager, so deleting a module from an absent
                // manager errors instead of adding one.
                if (manager == null)
                {
                    observer.OnError(new MissingDeleteException());
                    return Disposable.Create(() => { });
                }

                var module = Binder.FetchOfModule<TModule>(manager);
                if (module != null)
                {
                    // A module on the manager's own object is removed alone; one on a child goes with its object.
                    Object.Destroy(module.gameObject == manager.gameObject ? (Object) module : module.gameObject);
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                }
                else
                {
                    observer.OnError(new MissingDeleteException());
                }

                return Disposable.Create(() => { });
            });
        }

        public static GameObject GetRootObject()
        {
            return Binder.AutomaticFetchDontDestroyRootObject();
        }
    }
}
