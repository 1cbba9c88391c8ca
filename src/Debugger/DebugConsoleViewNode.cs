/*
 * A node with IsStartAtHide set deactivates itself every time it becomes enabled.
 */
using UnityEngine;

namespace AlriLin.Debugger
{
    public class DebugConsoleViewNode : MonoBehaviour
    {
        public bool IsStartAtHide;

        private void OnEnable()
        {
            if (IsStartAtHide)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
