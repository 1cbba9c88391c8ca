/*
 * Base for the UI actions that turn console events into nodes; UiDictionary maps each event key to
 * its node so that duplicate keys can be refused and nodes removed by key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlriLin.Debugger
{
    public abstract class DebugConsoleUiActionBase
    {
        protected ViewItem ViewItem;
        public abstract void SetAction();
        protected readonly Dictionary<string, GameObject> UiDictionary = new Dictionary<string, GameObject>();

        protected DebugConsoleUiActionBase(ViewItem item)
        {
            ViewItem = item;
        }
    }
}
