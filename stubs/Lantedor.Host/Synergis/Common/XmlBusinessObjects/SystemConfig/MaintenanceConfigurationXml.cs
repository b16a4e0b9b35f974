// Stand-in for the host platform's planned maintenance settings (part of the updates configuration XML).
using System;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.SystemConfig
{
    public class MaintenanceConfigurationXml
    {
        public bool IsEnabled { get; set; }

        public DateTime? MaintenanceStart { get; set; }

        public DateTime? MaintenanceEnd { get; set; }

        /// <summary>Minutes before the start from which the notice is shown.</summary>
        public int NotificationWindow { get; set; }

        /// <summary>ARGB colour of the notice.</summary>
        public int NotificationColor { get; set; }

        public string TimeZoneId { get; set; }

        public string NotificationMessage { get; set; }
    }
}
