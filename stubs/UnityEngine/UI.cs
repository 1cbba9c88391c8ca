// Stand-in for Unity's UnityEvent (UnityEngine.Events) and uGUI's Button and Text (UnityEngine.UI): state only,
// nothing drawn; the host clicks a button with button.onClick.Invoke().
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            _calls.Remove(call);
        }

        /// <summary>
        /// Only AddListener calls run; Unity's UnityEvent also runs persistent ones set in the
        /// Inspector.
        /// </summary>
        public void Invoke()
        {
            foreach (var call in _calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    public class Text : MonoBehaviour
    {
        [SerializeField] private string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            // Keeps null as given; uGUI's Text stores an empty string instead.
            set { m_Text = value; }
        }
    }
}
