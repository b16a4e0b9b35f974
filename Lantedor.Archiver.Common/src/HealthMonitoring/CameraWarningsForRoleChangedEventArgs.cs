/*
 * Carries the data for an event about camera warnings: the warning kind, a localized message and
 * details, and the IDs of the affected cameras. All values are set once through the constructor
 * and are read-only to subscribers.
 */
using System;
using System.Collections.Generic;
using Lantedor.Archiver.Common.Enums;

namespace Lantedor.Archiver.Common.HealthMonitoring
{
    public class CameraWarningsForRoleChangedEventArgs : System.EventArgs
    {
        public List<Guid> AffectedCameras { get; private set; }
        public OmnicastEvent WarningType { get; private set; }
        public string LocalizedDetails { get; private set; }
        public string LocalizedMessage { get; private set; }

        public CameraWarningsForRoleChangedEventArgs(OmnicastEvent warningType, string localizedMessage, string localizedDetails,
            List<Guid> affectedCameras)
        {
            WarningType = warningType;
            LocalizedMessage = localizedMessage;
            LocalizedDetails = localizedDetails;
            // The list reference is stored as passed, not copied, so later changes made by the
            // caller show through AffectedCameras.
            AffectedCameras = affectedCameras;
        }
    }
}
