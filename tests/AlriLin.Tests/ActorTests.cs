using AlriLin.Actor;
using AlriLin.Actor.Editable;
using AlriLin.Actor.Operator;
using AlriLin.DI;
using UnityEngine;
using Xunit;

namespace AlriLin.Tests
{
    public class ActorTests : World
    {
        /// <summary>
        /// Smallest concrete EditableActor: Area is a plain settable property and Play and Edit do
        /// nothing, so only base-class behaviour is under test.
        /// </summary>
        private class Piece : EditableActor
        {
            public override IArea Area { get; protected set; }

            public override void Play()
            {
            }

            public override void Edit()
            {
            }
        }

        [Fact]
        public void ActorsEnterActOnAwakeAndLeaveOnDestroy()
        {
            Boot();
            var act = this.GetManager<Act>();
            var piece = new GameObject("piece").AddComponent<Piece>();
            // Checked right after AddComponent with no frame run, so registration must already
            // have happened during the add.
            Assert.Contains(piece, act.Actors);

            var id = piece.GenerationId;
            Assert.Equal(32, id.Length);
            Assert.Equal(id, piece.GenerationId);
            piece.CommonInformation = new CommonInformation("rock", "block");
            var clone = (CommonInformation)piece.CommonInformation.Clone();
            Assert.NotSame(piece.CommonInformation, clone);
            Assert.Equal(("rock", "block"), (clone.PrefabKey, clone.Category));

            Object.Destroy(piece.gameObject);
            // Destroy is deferred, so a frame has to run before the actor is gone from Actors.
            EngineHost.RunFrame();
            Assert.DoesNotContain(piece, act.Actors);
        }

        [Fact]
        public void OperatorsSetOptionsClampOrderAndPutTheTransformBack()
        {
            var piece = new GameObject("piece").AddComponent<Piece>();
            var options = piece.Editable;
            options.SetBasicOptionAllow();
            Assert.True(options.CanDelete && options.CanRotate && options.CanScale && options.CanMove);
            options.SetAllBasicOptionDenied();
            Assert.Equal((false, false, false, false, false, false), (options.CanDelete, options.CanRotate, options.CanScale, options.CanMove, options.CanFrontSurface, options.CanBackSurface));
            piece.Sleepiness.WakeUp();
            Assert.True(piece.Sleepiness.IsAwake.Value);
            piece.Sleepiness.Sleep();
            Assert.False(piece.Sleepiness.IsAwake.Value);

            var child = new GameObject("sprite");
            child.transform.SetParent(piece.transform);
            var renderers = new[] { piece.gameObject.AddComponent<Renderer>(), child.AddComponent<Renderer>() };
            var order = new RenderOrder { OrderInLayer = -3 };
            // -3 is below the allowed range and reads back as MinOrder; 15 is expected to end up
            // as MaxOrder on both renderers.
            Assert.Equal(RenderOrder.MinOrder, order.OrderInLayer);
            order.OrderInLayer = 15;
            order.OrderInLayerAll(piece.gameObject);
            Assert.All(renderers, r => Assert.Equal(RenderOrder.MaxOrder, r.sortingOrder));

            var t = piece.transform;
            t.position = new Vector3(1f, 2f, 3f);
            t.eulerAngles = new Vector3(0f, 0f, 90f);
            t.localScale = new Vector3(2f, 2f, 2f);
            var other = child.transform;
            // The target is the actor's own child, so equal world position and rotation mean the
            // parent's offset, 90° turn and scale of 2 were worked out of the child's local
            // values.
            new StorableTransform(t).ReflectOnTransform(other);
            Assert.Equal((t.position, t.eulerAngles, t.localScale), (other.position, other.eulerAngles, other.localScale));
        }
    }
}
