// Stand-in for UniRx's ObservableDestroyTrigger: a component that disposes what AddTo gave it when its GameObject is destroyed.
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        private CompositeDisposable _disposables;

        private bool _isCalledOnDestroy;

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (_isCalledOnDestroy)
            {
                disposable.Dispose();
                return;
            }

            (_disposables ??= new CompositeDisposable()).Add(disposable);
        }

        private void OnDestroy()
        {
            _isCalledOnDestroy = true;
            _disposables?.Dispose();
        }
    }
}
