/*
 * Checks that an ActiveRecord subclass, saving to and loading from an in-memory stream, gives each
 * registered serializer back the bytes it wrote, and that a failing save validation throws.
 * Record's Saving and Loading return an observable that has already completed, so each save or
 * load runs to its end inside Subscribe and the asserts can follow it at once.
 */
using System;
using System.IO;
using AlriLin.Hook;
using AlriLin.Semantic;
using UniRx;
using Xunit;

namespace AlriLin.Tests
{
    public class SemanticTests : World
    {
        private class Record : ActiveRecord<Record>
        {
            public readonly MemoryStream Stream = new MemoryStream();

            /// <summary>
            /// Adds a validation that rejects any data.
            /// </summary>
            public void Refuse() => SaveValidations.Add(new Never());

            protected override IObservable<Unit> Saving(Action<BinaryWriter> action)
            {
                // Truncating first leaves only the latest save in the stream.
                Stream.SetLength(0);
                action(new BinaryWriter(Stream));
                return Observable.ReturnUnit();
            }

            protected override IObservable<Unit> Loading(Action<BinaryReader> action)
            {
                // Rewinding lets the reader start at the first byte the save wrote.
                Stream.Position = 0;
                action(new BinaryReader(Stream));
                return Observable.ReturnUnit();
            }
        }

        private class Never : IValidation
        {
            public bool Valid(object data) => false;
        }

        [Fact]
        public void EachSerializerGetsBackTheDataItSaved()
        {
            var record = new Record();
            int number = 0;
            string text = null;
            // Flipped before the load so that any later write would put different values, so 42
            // and "saved" can only come from the saved bytes.
            var saving = true;
            record.Handler.AddSerializableAsObsavable().Subscribe(add =>
            {
                add(new LambdaSerializer("number", w => w.Write(saving ? 42 : 0), (r, bytes) => number = r.ReadInt32()));
                add(new LambdaSerializer("text", w => w.Write(saving ? "saved" : ""), (r, bytes) => text = r.ReadString()));
            });
            var saved = 0;
            var loaded = 0;
            ActiveRecordEventHooker.SaveAllFinish.Subscribe(_ => saved++);
            ActiveRecordEventHooker.LoadAllFinish.Subscribe(_ => loaded++);

            record.SaveAsObservable().Subscribe();
            saving = false;
            record.LoadAsObservable().Subscribe();

            Assert.Equal(42, number);
            Assert.Equal("saved", text);
            // Each finish hook fires exactly once for one save and one load.
            Assert.Equal((1, 1), (saved, loaded));
        }

        [Fact]
        public void FailedValidationThrows()
        {
            var record = new Record();
            record.Refuse();

            Assert.Throws<ValidationException>(() => record.SaveAsObservable().Subscribe());
        }
    }
}
