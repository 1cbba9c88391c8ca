/*
 * Tests that call a TouchUnit's pointer and drag callbacks directly, with one touch reported. An
 * orthographic camera maps pixels to world units, and At converts the other way. The tests check
 * that a short press taps while every press reports Down and Up. They check that a drag follows
 * the pointer with its Y axis locked and can move a replaced target. They also check that
 * alternating strokes past a set length raise a stroke event.
 */
using System.Collections.Generic;
using AlriLin.Gesture;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace AlriLin.Tests
{
    public class GestureTests : World
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets a fresh unit from the
        /// constructor.
        /// </summary>
        private readonly TouchUnit _unit;

        // An orthographic main camera 10 units high over 1080 pixels, looking at a TouchUnit at the origin, one finger down.
        public GestureTests()
        {
            var camera = new GameObject("MainCamera").AddComponent<Camera>();
            camera.orthographic = true;
            camera.transform.position = new Vector3(0f, 0f, -10f);
            _unit = new GameObject("unit").AddComponent<TouchUnit>();
            EngineHost.TouchCount = 1;
        }

        // The pointer at world (x, y) on the plane z = 0.
        private static PointerEventData At(float x, float y)
        {
            // The screen centre (960, 540) is world (0, 0), and 1080 pixels over 10 units gives
            // 108 pixels per unit. For example At(1.5, 1) is pixel (1122, 648).
            return new PointerEventData(null) { position = new Vector2(960f + x * 108f, 540f + y * 108f) };
        }

        [Fact]
        public void QuickTapRaisesOnTapAndPressReportsDownThenUp()
        {
            var taps = 0;
            var presses = new List<string>();
            _unit.TapEventSystem.OnTapAsObservable.Subscribe(_ => taps++);
            _unit.PressEventSystem.OnPressEvent.Subscribe(p => presses.Add(p.Item1.ToString()));
            var data = At(0f, 0f);
            // Down and up 10 frames apart raise one tap; the second press, 20 frames long, raises
            // none, so the tap limit lies between the two.
            _unit.OnPointerDown(data);
            EngineHost.RunFrames(10);
            _unit.OnPointerUp(data);
            Assert.Equal(1, taps);

            _unit.OnPointerDown(data);
            EngineHost.RunFrames(20);
            _unit.OnPointerUp(data);
            Assert.Equal(1, taps);
            // Five entries: None first, then Down and Up for each of the two presses, long or
            // short alike.
            Assert.Equal("None Down Up Down Up", string.Join(" ", presses));
        }

        [Fact]
        public void DragFollowsThePointerWithLockedAxesKept()
        {
            var moved = new List<Vector3>();
            _unit.DragEventSystem.OnDragAsObservable.Subscribe(d => moved.Add(d.Item3));
            // With the Y axis off, the reported y stays at the unit's own 0 whatever the pointer's
            // y.
            _unit.DragEventSystem.YAxisEnable = false;
            // The mouse position is set to the start point before the drag begins.
            EngineHost.MousePosition = At(0.5f, 0f).position;
            _unit.OnBeginDrag(At(0.5f, 0f));
            _unit.OnDrag(At(1.5f, 1f));
            _unit.OnEndDrag(At(-1.5f, 2f));
            _unit.OnDrag(At(3f, 3f));

            Assert.Equal(2, moved.Count);
            // Each report is the start position plus the pointer's x offset from where the drag
            // began: 0 + (1.5 − 0.5) = 1 and 0 + (−1.5 − 0.5) = −2. The end call reports too, but
            // the OnDrag after it adds nothing, leaving two entries.
            Assert.True(moved[0] == new Vector3(1f, 0f, 0f) && moved[1] == new Vector3(-2f, 0f, 0f));

            // A replaced target is the object that the whole drag reports and moves from.
            var target = new GameObject("target");
            target.transform.position = new Vector3(2f, 1f, 0f);
            // The private field is set by reflection, so the next drag works on target instead of
            // the unit.
            EngineHost.SetField(_unit, "_replacedGameObject", target);
            var dragged = new List<GameObject>();
            _unit.DragEventSystem.OnDragAsObservable.Subscribe(d => dragged.Add(d.Item2));
            EngineHost.MousePosition = At(2f, 1f).position;
            _unit.OnBeginDrag(At(2f, 1f));
            _unit.OnDrag(At(3f, 1f));
            _unit.OnEndDrag(At(3f, 1f));
            // The target starts at (2, 1) and the pointer moves by 1 in x, giving (3, 1, 0); the
            // locked y keeps the target's own 1.
            Assert.True(moved[2] == new Vector3(3f, 1f, 0f));
            // Both the drag and the end call report target as the dragged object.
            Assert.Equal(new[] { target, target }, dragged);
        }

        [Fact]
        public void AlternatingStrokesPastTheLengthRaiseStrokeEvent()
        {
            var strokes = 0;
            _unit.StrokeEventSystem.StrokeEvent.Subscribe(_ => strokes++);
            _unit.StrokeEventSystem.StrokeLength = 1f;
            _unit.StrokeEventSystem.MaxStrokeCount = 3;
            EngineHost.MousePosition = At(0f, 0f).position;
            _unit.OnBeginDrag(At(0f, 0f));
            // Left and right of the start by 2 units, three times each; a short move of 0.5 counts for nothing.
            foreach (var x in new[] { -2f, 2f, -0.5f, -2f, 2f, -2f })
            {
                _unit.OnDrag(At(x, 0f));
            }
            // Six moves, the short one counted for nothing, raise no stroke yet; one more move
            // right to 2 raises exactly one.
            Assert.Equal(0, strokes);
            _unit.OnDrag(At(2f, 0f));
            Assert.Equal(1, strokes);
        }
    }
}
