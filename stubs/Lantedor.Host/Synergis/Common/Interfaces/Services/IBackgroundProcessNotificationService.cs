// Stand-in for the host workspace's service that shows the progress of background processes in the notification tray.
using System;
using System.Windows.Media;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IBackgroundProcessNotificationService
    {
        /// <summary>Shows a new process and returns its token.</summary>
        Guid AddProcess(string description, ImageSource icon);

        void UpdateProgress(Guid token, double progress);

        void EndProcess(Guid token, Result result, string message);
    }
}
