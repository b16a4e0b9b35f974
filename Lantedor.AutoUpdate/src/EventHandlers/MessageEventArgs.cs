/*
 * Event data that carries a message title and text; the private setters leave the constructor,
 * which takes the title first, as the only place that sets them.
 */
using System;

namespace Lantedor.AutoUpdate.EventHandlers
{
    public class MessageEventArgs : EventArgs
    {
        public string Message { get; private set; }
        public string MessageTitle { get; private set; }

        public MessageEventArgs(string messageTitle, string message)
        {
            MessageTitle = messageTitle;
            Message = message;
        }
    }
}
