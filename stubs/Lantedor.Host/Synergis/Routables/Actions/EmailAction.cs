// Stand-in for the host platform's e-mail action: a message (plain or HTML) with its subject, priority and image attachments.
using System.Collections.Generic;
using System.Net.Mail;

namespace Lantedor.Synergis.Routables.Actions
{
    public class EmailAction : RoutableAction
    {
        public string Subject { get; set; }

        public string Message { get; set; }

        public bool IsMessageHtml { get; set; }

        public MailPriority Priority { get; set; }

        /// <summary>The names of the image fields attached to the mail.</summary>
        public List<string> ImageAttachments { get; set; } = new List<string>();

        /// <summary>Whether the message may hold event fields ({Field} tokens).</summary>
        public bool SupportFields { get; set; }
    }
}
