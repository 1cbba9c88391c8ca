/*
 * Holds a first-in first-out queue of notice messages and raises events around it, passing each
 * message through an asynchronous rewrite hook first. Enqueue adds the message and signals
 * EnqueueEvent only once the hook's observable emits. Dequeue removes the head at once and signals
 * DequeueEvent after its hook. Peek, Clear, Contains and HasQueue work on the queue directly and
 * raise no events.
 */
using System;
using System.Collections.Generic;
using AlriLin.DI;
using AlriLin.Hook;
using UniRx;

namespace AlriLin.Event.Notice
{
    public class Notice : BaseManager
    {
        /// <summary>
        /// 通知メッセージキュー
        /// </summary>
        private Queue<NoticeMessage> NotifiedQueue { get; } = new Queue<NoticeMessage>();
        
        /// <summary>
        /// エンキューイベント
        /// </summary>
        private readonly SubjectProperty<NoticeMessage> _enqueueProperty = new SubjectProperty<NoticeMessage>();

        /// <summary>
        /// デキューイベント
        /// </summary>
        private readonly SubjectProperty<NoticeMessage> _dequeueProperty = new SubjectProperty<NoticeMessage>();
        
        /// <summary>
        /// エンキューされると通知する
        /// </summary>
        public IObservable<Unit> EnqueueEvent => _enqueueProperty.ToHotAsObservable.Select(_ => Unit.Default);
        

        /// <summary>
        /// キューが破棄されると通知する
        /// </summary>
        public IObservable<NoticeMessage> DequeueEvent => _dequeueProperty.ToHotAsObservable;

        /// <summary>
        /// キューが登録される
        /// </summary>
        /// <param name="queue"></param>
        public void Enqueue(NoticeMessage queue)
        {
            // Until the hook emits, the message is not in the queue, so HasQueue and Contains do
            // not yet report it.
            NoticeHooker.EnqueueRewriteHook.PublishAsyncAsObservable(queue).Subscribe(_ =>
            {
                NotifiedQueue.Enqueue(queue);
                _enqueueProperty.Observer().OnNext(queue);
            });
        }

        /// <summary>
        /// キューが解放される
        /// </summary>
        /// <returns></returns>
        public void Dequeue()
        {
            // Queue.Dequeue throws InvalidOperationException on an empty queue, so callers must
            // check HasQueue first; Peek has the same rule.
            var dequeue = NotifiedQueue.Dequeue();
            NoticeHooker.DequeueRewriteHook.PublishAsyncAsObservable(dequeue).Subscribe(_ =>
            {
                _dequeueProperty.Observer().OnNext(dequeue);
            });
        }

        /// <summary>
        /// キューを覗き見
        /// </summary>
        /// <returns></returns>
        public NoticeMessage Peek()
        {
            return NotifiedQueue.Peek();
        }

        /// <summary>
        /// キューを全て消去する
        /// </summary>
        public void Clear()
        {
            NotifiedQueue.Clear();
        }

        /// <summary>
        /// キューが存在するか
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool Contains(NoticeMessage message)
        {
            // NoticeMessage does not override Equals, so this matches only the same instance, not
            // a message with equal Head and Body.
            return NotifiedQueue.Contains(message);
        }

        /// <summary>
        /// キューが存在するか
        /// </summary>
        public bool HasQueue => NotifiedQueue.Count != 0;
    }
}
