/*
 * A pool of components keyed by TKey. Idle instances wait in a queue with their GameObject
 * inactive; rented instances are recorded under the key they were rented with until returned.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AlriLin.Pool
{
    /// <summary>
    /// Subclasses supply CreateInstance and may override the two hooks; a returned instance can be
    /// rented again under any key.
    /// </summary>
    public abstract class ComponentPool<TKey, TComponent> : IDisposable
        where TComponent : Component
    {
        private readonly Queue<TComponent> _idle = new Queue<TComponent>();
        private readonly Dictionary<TKey, List<TComponent>> _rented = new Dictionary<TKey, List<TComponent>>();
        /// <summary>
        /// Set by Dispose and read only by PreloadStep, so a running preload finishes instead of
        /// refilling a disposed pool.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// 新しいインスタンスを生成する
        /// </summary>
        protected abstract TComponent CreateInstance();

        /// <summary>
        /// 貸し出す直前に呼ばれる
        /// </summary>
        protected virtual void OnBeforeRent(TComponent instance)
        {
            instance.gameObject.SetActive(true);
        }

        /// <summary>
        /// 返却される直前に呼ばれる
        /// </summary>
        protected virtual void OnBeforeReturn(TComponent instance)
        {
            instance.gameObject.SetActive(false);
        }

        private void OnClear(TComponent instance)
        {
            if (instance != null)
            {
                Object.Destroy(instance.gameObject);
            }
        }

        /// <summary>
        /// 待機中のインスタンスか、無ければ新しいインスタンスをkeyで貸し出す
        /// </summary>
        public TComponent Rent(TKey key)
        {
            TComponent instance = null;
            // Destroyed queued instances compare equal to null through Unity's == and are dropped;
            // if the queue empties first, a new instance is made.
            while (_idle.Count > 0 && instance == null)
            {
                // 破棄済みのものは読み飛ばす
                instance = _idle.Dequeue();
            }

            if (instance == null)
            {
                instance = CreateInstance();
            }

            OnBeforeRent(instance);

            // A key's list is made on its first rent and kept even after all its instances return.
            if (!_rented.TryGetValue(key, out var list))
            {
                list = new List<TComponent>();
                _rented.Add(key, list);
            }

            list.Add(instance);
            return instance;
        }

        /// <summary>
        /// keyで貸し出し中のインスタンス一覧(コピー)
        /// </summary>
        public List<TComponent> RentList(TKey key)
        {
            return _rented.TryGetValue(key, out var list)
                ? new List<TComponent>(list)
                : new List<TComponent>();
        }

        /// <summary>
        /// keyで貸し出したインスタンスを待機列に戻す。貸し出し中でないものは無視する
        /// </summary>
        public void Return(TKey key, TComponent instance)
        {
            // An unknown key, or an instance not rented under this key, ends here, so returning
            // the same instance twice does nothing the second time.
            if (!_rented.TryGetValue(key, out var list) || !list.Remove(instance))
            {
                return;
            }

            // An instance destroyed while rented is dropped from the record but never queued.
            if (instance == null)
            {
                return;
            }

            OnBeforeReturn(instance);
            _idle.Enqueue(instance);
        }

        public void ReturnAll()
        {
            // Both the pairs and each list are copied because Return removes from the lists being
            // walked.
            foreach (var pair in new List<KeyValuePair<TKey, List<TComponent>>>(_rented))
            {
                foreach (var instance in new List<TComponent>(pair.Value))
                {
                    Return(pair.Key, instance);
                }
            }
        }

        /// <summary>
        /// 待機中のインスタンスがpreloadCountになるまで、1フレームにthreshold個ずつ生成する。
        /// 終わったらUnitを1つ流す
        /// </summary>
        public IObservable<Unit> PreloadAsync(int preloadCount, int threshold)
        {
            // Example: preloadCount 10 and threshold 3 on an empty queue create 3, 3, 3 and then 1
            // on four frames and emit on the fourth; a threshold of 0 or less still creates one
            // per frame.
            var perFrame = Math.Max(1, threshold);

            // Each frame runs one step while subscribed; Take(1) ends the stream at the first step
            // that reports done.
            return Observable.EveryUpdate()
                .Select(_ => PreloadStep(preloadCount, perFrame))
                .Where(isDone => isDone)
                .Take(1)
                .AsUnitObservable();
        }

        private bool PreloadStep(int preloadCount, int perFrame)
        {
            if (_isDisposed)
            {
                return true;
            }

            for (var i = 0; i < perFrame && _idle.Count < preloadCount; i++)
            {
                var instance = CreateInstance();
                // Preloaded instances go through OnBeforeReturn, so they wait inactive like
                // returned ones.
                OnBeforeReturn(instance);
                _idle.Enqueue(instance);
            }

            // A preloadCount of zero or less reports done on the first frame without creating
            // anything.
            return preloadCount <= _idle.Count;
        }

        /// <summary>
        /// checkInterval毎に、待機中のインスタンスを max(minSize, 待機数 * instanceCountRatio) 個まで減らす
        /// </summary>
        public IDisposable StartShrinkTimer(TimeSpan checkInterval, float instanceCountRatio, int minSize)
        {
            // The timer keeps running until the caller disposes the returned handle.
            return Observable.Interval(checkInterval)
                .Subscribe(_ => Shrink(instanceCountRatio, minSize));
        }

        private void Shrink(float instanceCountRatio, int minSize)
        {
            // The cast truncates. Example: 10 idle, ratio 0.5 and minSize 3 keep max(3, 5) = 5 and
            // destroy the 5 oldest; the next tick keeps max(3, 2) = 3.
            var keepCount = Math.Max(minSize, (int) (_idle.Count * instanceCountRatio));

            while (keepCount < _idle.Count)
            {
                OnClear(_idle.Dequeue());
            }
        }

        /// <summary>
        /// 待機中・貸し出し中の全インスタンスを破棄する
        /// </summary>
        public void Dispose()
        {
            _isDisposed = true;

            while (_idle.Count > 0)
            {
                OnClear(_idle.Dequeue());
            }

            foreach (var list in _rented.Values)
            {
                list.ForEach(OnClear);
            }

            _rented.Clear();
        }
    }
}
