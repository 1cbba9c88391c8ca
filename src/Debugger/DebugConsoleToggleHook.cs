/*
 * Hook that adds a toggle button to the debug console. Outside debug builds it destroys its own
 * object; otherwise it puts its canvas at sort order 1001 and flips ConsoleAction.IsOpen on a
 * double click.
 */
using AlriLin.Hook;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace AlriLin.Debugger
{
    public class DebugConsoleToggleHook : Hooker
    {
        [SerializeField] private Canvas _canvas;
        [SerializeField] private Button _toggleButton;
        private DebugConsole _debugConsole;
        private const int SortingOrder = 1001;
        private const double DoubleClickInterval = 250;

        /// <summary>
        /// ButtonとClickビヘイビア用意する
        /// ビルド時に詰まった値を除外する
        /// </summary>
        public override void Hook(object present, object baseManager)
        {
            if (!Debug.isDebugBuild)
            {
                Destroy(gameObject);
                return;
            }

            _canvas.sortingOrder = SortingOrder;

            // The cast expects a DebugConsole as the manager; any other manager type throws here.
            _debugConsole = (DebugConsole) baseManager;
            _debugConsole.ConsoleAction.IsOpen.Subscribe(b =>
            {
                if (b)
                {
                }
            }).AddTo(this);

            SetButton();
        }

        private void SetButton()
        {
            // Each click yields the milliseconds since the previous one, and Buffer(2,1) pairs
            // each interval with the one before it. A pair passes only when the earlier gap is
            // over 250 ms and the latest is at most 250. For example, clicks 1000 and 1100 ms
            // after subscribing give the pair 1000, 100, which toggles on the second click. A
            // third click 100 ms later gives 100, 100 and does not toggle again.
            _toggleButton
                .OnClickAsObservable()
                .TimeInterval()
                .Select(t => t.Interval.TotalMilliseconds)
                .Buffer(2,1)
                .Where(list => list[0] > DoubleClickInterval)// Buffer...直前の入力値を受け取りたいので,前に入力された値がThresholdを突破してたら
                .Where(list => list[1] <= DoubleClickInterval)// 今回のクリックハンドリングを受け取る(今回の入力で)
                .Subscribe(_ =>
                {
                    var b = _debugConsole.ConsoleAction.IsOpen.Value;
                    _debugConsole.ConsoleAction.IsOpen.Value = !b;
                });
        }
    }
}
