/*
 * Exposes the serialized object under which console nodes are instantiated.
 */
using UnityEngine;

namespace AlriLin.Debugger
{
    public class DebugConsoleView : MonoBehaviour
    {
        public GameObject Content => _content;
        [SerializeField] private GameObject _content;
    }
}
