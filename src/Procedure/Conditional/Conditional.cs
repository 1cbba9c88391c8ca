/*
 * Holds one reactive true/false value that is either set directly or derived from a list of
 * boolean streams. WhenCustom combines the streams and writes func's result into the property on
 * every emission. WhenEverythingIsTrue and WhenEverythingIsFalse are fixed forms of WhenCustom.
 * Readers use State for the current value or AsObservable to react to changes, and Dispose ends
 * both the stream subscription and the property.
 */
#pragma warning disable S2325
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace AlriLin.Procedure.Conditional
{
    [Serializable]
    public class Conditional : IDisposable
    {
        private IDisposable _disposable;

        /// <summary>
        /// SerializeField lets Unity serialize the private property, so its current value can be
        /// shown and set in the Inspector.
        /// </summary>
        [UnityEngine.SerializeField]
        private BoolReactiveProperty _condition = new BoolReactiveProperty();

        public Conditional()
        {
            // デフォルト constructor
        }

        /// <summary>
        /// Lets the caller configure the new instance inside the constructor, for example by
        /// calling WhenEverythingIsTrue; action must not be null.
        /// </summary>
        public Conditional(System.Action<Conditional> action)
        {
            action(this);
        }

        /// <summary>
        /// 条件式を IObservable 化したものを取得します
        /// </summary>
        public IReadOnlyReactiveProperty<bool> AsObservable => _condition;

        /// <summary>
        /// 指定したリストに対して func を実行して、結果を保持する
        /// </summary>
        public virtual void WhenCustom(List<IObservable<bool>> list, Func<IList<bool>, bool> func)
        {
            // CombineLatest emits nothing until every source has produced a value. It then re-runs
            // func on the latest values in list order: with sources true and false, the result is
            // false, and once the second source turns true, All sees [true,true] and gives true.
            var observable = list.CombineLatest().Select(func);

            // A second call releases the previous subscription, so only the latest one writes.
            _disposable?.Dispose();
            _disposable = observable.Subscribe(b => _condition.Value = b);
        }

        /// <summary>
        /// ブール値を返す方法で条件式を提示する
        /// </summary>
        public void WhenBool(Func<bool> func) => _condition.Value = func();

        /// <summary>
        /// 指定したリストの中でfalseが存在しなければ、
        /// OKという状態になる例
        /// </summary>
        public void WhenEverythingIsTrue(List<IObservable<bool>> list)
        {
            // bool で Select して [ all true ] にする
            WhenCustom(list, bools => bools.All(b => b));
        }

        /// <summary>
        /// 指定したリストの中でtrueが存在しなければ、
        /// OKという状態になる例
        /// </summary>
        public void WhenEverythingIsFalse(List<IObservable<bool>> list)
        {
            // bool で Select して [ all false ] にする
            WhenCustom(list, bools => bools.All(b => !b));
        }

        /// <summary>
        /// 現在の条件式の状態を BOOL で返します
        /// </summary>
        public bool State => _condition.Value;

        /// <summary>
        /// インスタンス廃棄処理
        /// </summary>
        public void Dispose()
        {
            // The source subscription is released before the property, so later source values no
            // longer write into it.
            _disposable?.Dispose();
            _condition?.Dispose();
        }
    }
}
