/*
 * Bundles what a console UI action needs: the console, the object whose lifetime ends the bus
 * subscription, the view that holds the nodes, and the prefab copied for each event.
 */
using UnityEngine;

namespace AlriLin.Debugger
{
    public class ViewItem
    {
        public ViewItem(DebugConsole console, GameObject disposer, DebugConsoleView view, GameObject nodePrefab)
        {
            Console = console;
            Disposer = disposer;
            DebugConsoleView = view;
            NodePrefab = nodePrefab;
        }

        public DebugConsole Console { get; }
        public GameObject Disposer { get; }
        public DebugConsoleView DebugConsoleView { get; }
        public GameObject NodePrefab { get; }
    }
}
