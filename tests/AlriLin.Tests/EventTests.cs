/*
 * Unit tests of the event types. They cover keyed delivery of AnchorEvent, delivery by FreeEvent
 * and EventBus plus the log line FreeEvent writes, and AsyncEventBus completing only after every
 * receiver completes. They also cover SubjectProperty's one-shot stream and the Notice manager,
 * whose rewrite hook runs before a message is queued.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlriLin.DI;
using AlriLin.Event;
using AlriLin.Event.Notice;
using AlriLin.Hook;
using UniRx;
using UnityEngine;
using Xunit;

namespace AlriLin.Tests
{
    public class EventTests : World
    {
        private enum Key
        {
            First,
            Second
        }

        [Fact]
        public void AnchorEventDeliversOnlyToReceiversOfItsKey()
        {
            // The two events share their types and differ only by key, so a receiver of first
            // ignores what second publishes.
            var first = new AnchorEvent<Key, string>(Key.First);
            var second = new AnchorEvent<Key, string>(Key.Second);
            var got = new List<string>();
            // The subscription is disposed when the using block ends, after both publishes.
            using (first.ReceiveAsObservable.Subscribe(anchor => got.Add(anchor.Argument)))
            {
                second.Publish("second");
                first.Publish("first");
            }

            Assert.Equal(new[] { "first" }, got);
        }

        [Fact]
        public void FreeEventAndEventBusDeliverWhatIsPublishedAndFreeEventLogsIt()
        {
            var free = new FreeEvent<Key, int>();
            var bus = new EventBus<string>();
            var keys = new List<Key>();
            var messages = new List<string>();
            using (free.ReceiveAsObservable.Subscribe(e => keys.Add(e.Key)))
            using (bus.ReceiveAsObservable().Subscribe(messages.Add))
            {
                // One publish both reaches the receiver and writes a single Log-level line
                // starting with "FreeEvent". That line names the key, the argument and the
                // publishing type, here EventTests.
                free.Publish(Key.Second, 7);
                bus.Publish("hello");
            }

            Assert.Equal(new[] { Key.Second }, keys);
            Assert.Equal(new[] { "hello" }, messages);
            var log = EngineHost.Logs.Single(l => l.Message.StartsWith("FreeEvent"));
            Assert.Equal(LogType.Log, log.Type);
            Assert.Contains("Key : Second Argument : 7", log.Message);
            Assert.Contains("Caller : " + typeof(EventTests), log.Message);
        }

        [Fact]
        public void AsyncPublishCompletesWhenEveryReceiverCompleted()
        {
            var bus = new AsyncEventBus<int>();
            var first = new Subject<Unit>();
            var second = new Subject<Unit>();
            // Each receiver returns its own subject. The published call completes only after both
            // subjects complete: after first alone it is still open, and after second it
            // completes.
            bus.Recieve(_ => first);
            bus.Recieve(_ => second);
            var completed = false;
            bus.PublishAsyncAsObservable(1).Subscribe(_ => { }, () => completed = true);

            first.OnCompleted();
            Assert.False(completed);
            second.OnCompleted();
            Assert.True(completed);
        }

        [Fact]
        public void SubjectPropertyTakeOnceEndsAfterTheFirstValue()
        {
            var property = new SubjectProperty<int>();
            var all = new List<int>();
            var once = new List<int>();
            property.AsObservable.Subscribe(all.Add);
            property.TakeOnceAsObservable.Subscribe(once.Add);
            // AsObservable gets both values while TakeOnceAsObservable ends after 1, so 2 never
            // reaches once.
            property.Observer().OnNext(1);
            property.Observer().OnNext(2);

            Assert.Equal(new[] { 1, 2 }, all);
            Assert.Equal(new[] { 1 }, once);
        }

        [Fact]
        public void NoticeRewritesThenQueuesAndRaisesItsEvents()
        {
            var notice = this.GetManager<Notice>();
            var enqueued = 0;
            var dequeued = new List<NoticeMessage>();
            notice.EnqueueEvent.Subscribe(_ => enqueued++);
            notice.DequeueEvent.Subscribe(dequeued.Add);
            var message = new NoticeMessage("head", "body");
            // The hook runs inside Enqueue before EnqueueEvent fires, as the 0 count inside it
            // shows. It changes the message object itself, which is then queued. The using block
            // removes the hook afterward.
            using (NoticeHooker.EnqueueRewriteHook.Recieve(m =>
                   {
                       Assert.Equal(0, enqueued);
                       m.Head = "rewritten";
                       return Observable.ReturnUnit();
                   }))
            {
                notice.Enqueue(message);
            }

            Assert.Equal(1, enqueued);
            Assert.True(notice.HasQueue);
            // The queued message is the same object that was rewritten, so its Head now reads
            // "rewritten".
            Assert.True(notice.Contains(message));
            Assert.Equal("rewritten", notice.Peek().Head);
            // Dequeue raises DequeueEvent with that message and empties the queue.
            notice.Dequeue();
            Assert.Equal(new[] { message }, dequeued);
            Assert.False(notice.HasQueue);
            notice.Enqueue(new NoticeMessage("a", "b"));
            // Clear empties the queue even when it holds a message.
            notice.Clear();
            Assert.False(notice.HasQueue);
        }
    }
}
