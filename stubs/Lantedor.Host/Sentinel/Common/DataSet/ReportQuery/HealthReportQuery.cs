// Stand-in for the host platform's report query for health events (the warnings and failures of roles, servers and units).
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.ReportQuery
{
    public class HealthReportQuery : ReportQueryBase
    {
        private static readonly HashSet<EntityType> s_supportedTypes = new HashSet<EntityType>
        {
            EntityType.Role, EntityType.Server, EntityType.Unit, EntityType.Camera, EntityType.AccessControlUnit,
            EntityType.IntrusionUnit, EntityType.LprUnit, EntityType.ArchiverUnit, EntityType.CameraUnit,
        };

        public HealthReportQuery(bool useDeviceTimeZone) => UseDeviceTimeZone = useDeviceTimeZone;

        public bool UseDeviceTimeZone { get; }

        /// <summary>Whether health events are kept for entities of that type.</summary>
        public static bool IsSupportedType(EntityType type) => s_supportedTypes.Contains(type);
    }
}
