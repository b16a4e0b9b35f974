// Stand-in for the host platform's send-message action: a text message to a recipient, through an external system.
using System;

namespace Lantedor.Synergis.Routables.Actions
{
    public class SendMessageAction : RoutableAction
    {
        public string Message { get; set; }

        /// <summary>The entity the message is sent to.</summary>
        public Guid Recipient { get; set; }

        /// <summary>The external system (role) that delivers the message.</summary>
        public Guid ExternalSystem { get; set; }
    }
}
