// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Notifications.INotification (a message shown in the notification tray).
using System;
using System.Windows.Forms;

namespace Lantedor.Synergis.Common.Interfaces.Notifications
{
    public interface INotification
    {
        string Header { get; }

        string Body { get; }

        DateTime EventTimestamp { get; }

        MessageBoxIcon MessageType { get; }

        Guid Source { get; }
    }
}
