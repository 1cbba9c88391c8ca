/*
 * Hook that builds the debug console's panel. Outside debug builds it destroys its own object.
 * Otherwise it sets its canvas to sort order 1000, so the toggle canvas at 1001 draws over it, and
 * it starts one UI action for buttons and one for texts, both filling the same scroll view. After
 * that, its canvas is shown or hidden on every change of ConsoleAction.IsOpen.
 */
using AlriLin.Hook;
using UniRx;
using UnityEngine;

namespace AlriLin.Debugger
{
    public class DebugConsoleUiHook : Hooker
    {
        [SerializeField] private Canvas _canvas;
        [SerializeField] private DebugConsoleView _scrollView;
        [SerializeField] private GameObject _buttonNodePrefab;
        [SerializeField] private GameObject _textNodePrefab;
        private DebugConsole _debugConsole;
        private DebugConsoleUiActionButton _debugConsoleUiActionButton;
        private DebugConsoleUiActionText _debugConsoleUiActionText;

        private const int SortingOrder = 1000;

        public override void Hook(object present, object baseManager)
        {
            if (!Debug.isDebugBuild)
            {
                Destroy(gameObject);
                return;
            }

            _debugConsole = (DebugConsole) baseManager;
            _canvas.sortingOrder = SortingOrder;

            // Each action gets this object as its Disposer, so destroying the hook ends both bus
            // subscriptions.
            _debugConsoleUiActionButton = new DebugConsoleUiActionButton(new ViewItem(_debugConsole, gameObject,
                _scrollView, _buttonNodePrefab));
            _debugConsoleUiActionButton.SetAction();

            _debugConsoleUiActionText = new DebugConsoleUiActionText(new ViewItem(_debugConsole, gameObject,
                _scrollView, _textNodePrefab));
            _debugConsoleUiActionText.SetAction();

            SetToggle();
        }

        private void SetToggle()
        {
            // IsOpen emits its current value on subscribe, so the canvas starts hidden while the
            // console is closed.
            _debugConsole.ConsoleAction.IsOpen
                .Subscribe(b =>
                {
                    if (b)
                    {
                        Open();
                    }
                    else
                    {
                        Close();
                    }
                })
                .AddTo(this);
        }

        private void Open()
        {
            _canvas.gameObject.SetActive(true);
        }

        private void Close()
        {
            _canvas.gameObject.SetActive(false);
        }
    }
}
