/*
 * Turns each ButtonEvent published on the console's AddButton bus into a button node under the
 * view's content, and refuses a key already in use with a warning. The node then follows its
 * event: IsHide sets its active state, IsDestroied destroys it and frees the key, and a click runs
 * the event's Action. These subscriptions are tied to the node, and the bus subscription is tied
 * to the ViewItem's Disposer object.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace AlriLin.Debugger
{
    public sealed class DebugConsoleUiActionButton : DebugConsoleUiActionBase
    {
        private readonly ViewItem _item;

        public DebugConsoleUiActionButton(ViewItem item) : base(item)
        {
            _item = item;
        }

        public override void SetAction()
        {
            _item.Console.ConsoleAction.AddButton.ReceiveAsObservable()
                .Subscribe(buttonEvent =>
                {
                    if (UiDictionary.ContainsKey(buttonEvent.Key))
                    {
                        Debug.LogWarning($"DebugConsoleに指定されたキーが重複しています {buttonEvent.Key}");
                        return;
                    }

                    var newButton = Object.Instantiate(_item.NodePrefab, _item.DebugConsoleView.Content.transform);
                    var node = newButton.GetComponent<DebugConsoleViewNode>();
                    if (node != null)
                    {
                        // Cleared so the node's OnEnable does not deactivate it; visibility then
                        // depends on IsHide alone.
                        node.IsStartAtHide = false;
                    }

                    // Registered before subscribing to IsDestroied, because that property emits
                    // its current value at once and the handler needs the entry if the event was
                    // already disposed.
                    UiDictionary.Add(buttonEvent.Key, newButton);

                    buttonEvent.IsDestroied.Where(b => b)
                        .Subscribe(b =>
                        {
                            // Guards against the entry having been removed already.
                            if (!UiDictionary.ContainsKey(buttonEvent.Key))
                            {
                                return;
                            }

                            Object.Destroy(UiDictionary[buttonEvent.Key]);
                            UiDictionary.Remove(buttonEvent.Key);
                        })
                        .AddTo(newButton);

                    buttonEvent.IsHide.Subscribe(b => { newButton.SetActive(!b); })
                        .AddTo(newButton);

                    newButton.gameObject.name = $"{buttonEvent.Key}:{buttonEvent.DisplayText} Button";
                    newButton.GetComponentInChildren<Text>().text = buttonEvent.DisplayText;
                    newButton.GetComponent<Button>().OnClickAsObservable()
                        .Subscribe(unit =>
                        {
                            buttonEvent.Action.Invoke();
                        })
                        .AddTo(newButton);

                    // One frame later the active state is set again from IsHide, so the node
                    // settles on the value current at that time.
                    Observable.NextFrame()
                        .Subscribe(unit =>
                        {
                            newButton.SetActive(!buttonEvent.IsHide.Value);
                        })
                        .AddTo(newButton);
                })
                .AddTo(_item.Disposer);
        }
    }
}
