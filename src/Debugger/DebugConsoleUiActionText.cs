/*
 * Turns each TextEvent published on the console's AddText bus into a text node under the view's
 * content, and refuses a key already in use with a warning. The node's active state follows
 * IsHide, and IsDestroied destroys the node and frees the key. When the node has a Text component,
 * its label follows the event's Text. As with buttons, per-node subscriptions end with the node,
 * and the bus subscription ends with the ViewItem's Disposer.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace AlriLin.Debugger
{
    public sealed class DebugConsoleUiActionText : DebugConsoleUiActionBase
    {
        private readonly ViewItem _item;

        public DebugConsoleUiActionText(ViewItem item) : base(item)
        {
            _item = item;
        }

        public override void SetAction()
        {
            _item.Console.ConsoleAction.AddText.ReceiveAsObservable()
                .Subscribe(textEvent =>
                {
                    if (UiDictionary.ContainsKey(textEvent.Key))
                    {
                        Debug.LogWarning($"DebugConsoleに指定されたキーが重複しています {textEvent.Key}");
                        return;
                    }

                    var newText = Object.Instantiate(_item.NodePrefab, _item.DebugConsoleView.Content.transform);
                    var node = newText.GetComponent<DebugConsoleViewNode>();
                    if (node != null)
                    {
                        node.IsStartAtHide = false;
                    }

                    // Registered before subscribing to IsDestroied, since a disposed event makes
                    // the handler run immediately and it must find this entry.
                    UiDictionary.Add(textEvent.Key, newText);

                    textEvent.IsDestroied.Where(b => b)
                        .Subscribe(b =>
                        {
                            if (!UiDictionary.ContainsKey(textEvent.Key))
                            {
                                return;
                            }

                            Object.Destroy(UiDictionary[textEvent.Key]);
                            UiDictionary.Remove(textEvent.Key);
                        })
                        .AddTo(newText);

                    textEvent.IsHide.Subscribe(b => { newText.SetActive(!b); })
                        .AddTo(newText);

                    newText.gameObject.name = $"{textEvent.Key}: Text";
                    var text = newText.GetComponentInChildren<Text>();
                    // A prefab with no Text anywhere under it still gets its node, just without
                    // label updates.
                    if (text != null)
                    {
                        textEvent.Text.Subscribe(s => { text.text = s; })
                            .AddTo(newText);
                    }

                    // Re-applies IsHide one frame after creation, so the node's final active state
                    // matches the value current at that time.
                    Observable.NextFrame()
                        .Subscribe(unit =>
                        {
                            newText.SetActive(!textEvent.IsHide.Value);
                        })
                        .AddTo(newText);
                })
                .AddTo(_item.Disposer);
        }
    }
}
