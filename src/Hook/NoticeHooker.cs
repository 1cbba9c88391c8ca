/*
 * Exposes two static AsyncEventBus<NoticeMessage> instances that any code can publish on or
 * subscribe to for the whole run.
 */
#pragma warning disable S3887
using AlriLin.Event;
using AlriLin.Event.Notice;

namespace AlriLin.Hook
{
    public static class NoticeHooker
    {
        public static readonly AsyncEventBus<NoticeMessage> EnqueueRewriteHook = new();

        public static readonly AsyncEventBus<NoticeMessage> DequeueRewriteHook = new();
    }
}
