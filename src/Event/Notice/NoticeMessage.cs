using UnityEngine;

namespace AlriLin.Event.Notice
{
    /// <summary>
    /// Pairs a head string with a body. Body is typed object, so its setter accepts any value.
    /// </summary>
    public class NoticeMessage
    {
        public NoticeMessage(string head,string body)
        {
            Head = head;
            Body = body;
        }

        public string Head { get; set; }
        public object Body { get; set; }
    }
}
