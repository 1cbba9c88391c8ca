/*
 * Runs a BuildQuest over two goal ids through its watcher's states. The watcher stays Stopping
 * until both ids are published, then emits once, completes and raises Finished. Rewatching puts it
 * back to Stopping, and it finishes again after both ids in the other order.
 */
using System;
using System.Collections.Generic;
using AlriLin.Event;
using AlriLin.Procedure.EventWatcher;
using AlriLin.Quest;
using UniRx;
using Xunit;

namespace AlriLin.Tests
{
    public class QuestTests : World
    {
        private enum Goal
        {
            Build,
            Paint
        }

        [Fact]
        public void QuestCompletesOnceEveryIdWasPublishedAndWatchesAgain()
        {
            var quest = new BuildQuest(new List<IConvertible> { Goal.Build, Goal.Paint });
            // This FreeEvent is never handed to the quest, yet the quest sees what it publishes.
            var events = new FreeEvent<IConvertible, object>();
            var values = 0;
            var completed = 0;
            var finished = 0;
            quest.Watcher.Finished.AsObservable.Subscribe(_ => finished++);
            quest.Watcher.WatchAsObservable().Subscribe(_ => values++, () => completed++);

            events.Publish(Goal.Build, null);
            Assert.Equal(0, completed);
            Assert.Equal(StateEnum.Stopping, quest.Watcher.StateProperty.Value);
            events.Publish(Goal.Paint, null);
            // Once Paint follows Build, the watch emits one value, completes, and Finished fires
            // once.
            Assert.Equal((1, 1, 1), (values, completed, finished));
            Assert.Equal(StateEnum.Finished, quest.Watcher.StateProperty.Value);

            quest.Watcher.RewatchingAsObservable().Subscribe(_ => values++);
            Assert.Equal(StateEnum.Stopping, quest.Watcher.StateProperty.Value);
            events.Publish(Goal.Paint, null);
            events.Publish(Goal.Build, null);
            // Publishing Paint before Build also finishes the rewatch, bringing both counts to 2.
            Assert.Equal(2, values);
            Assert.Equal(2, finished);
            quest.Dispose();
        }
    }
}
