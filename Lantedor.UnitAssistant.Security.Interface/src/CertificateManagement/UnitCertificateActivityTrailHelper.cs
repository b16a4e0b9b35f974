using System;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.UnitAssistant.Interface.Provider;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement
{
    /// <summary>
    /// Leaves an activity trail entry on a unit whose certificate was acted on, described by a resource string.
    /// </summary>
    internal static class UnitCertificateActivityTrailHelper
    {
        public static void LogActivityTrail(Guid unitGuid, int stringId, KnownActivityTypes activityType, IDatastoreProxy proxy)
        {
            proxy.ActivityTrailsManager.AddActivityTrail(unitGuid, activityType, new PlatformLocalizedStringProvider().GetString(stringId));
        }
    }
}
