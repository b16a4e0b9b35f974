// Stand-in for the host platform's role type ids. The product's ids are not in this tree: each id here is made from
// the role's name (an MD5 of "RoleGuids.<name>"), distinct and stable, and matches nothing real.
using System;
using System.Security.Cryptography;
using System.Text;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Config.Define
{
    public static class RoleGuids
    {
        public static readonly Guid AccessManager = Named("AccessManager");

        public static readonly Guid ActiveDirectory = Named("ActiveDirectory");

        public static readonly Guid Archiver = Named("Archiver");

        public static readonly Guid AutomationManager = Named("AutomationManager");

        public static readonly Guid AutomationRole = Named("AutomationRole");

        public static readonly Guid AuxiliaryArchiver = Named("AuxiliaryArchiver");

        public static readonly Guid BwcManager = Named("BwcManager");

        public static readonly Guid HealthMonitoring = Named("HealthMonitoring");

        public static readonly Guid IncidentManagement = Named("IncidentManagement");

        public static readonly Guid IngestionRole = Named("IngestionRole");

        public static readonly Guid IntrusionDetection = Named("IntrusionDetection");

        public static readonly Guid LicensePlateManagement = Named("LicensePlateManagement");

        public static readonly Guid LicensePlateMatcher = Named("LicensePlateMatcher");

        public static readonly Guid MapManagement = Named("MapManagement");

        public static readonly Guid MediaGateway = Named("MediaGateway");

        public static readonly Guid MediaProcessor = Named("MediaProcessor");

        public static readonly Guid MobileRole = Named("MobileRole");

        public static readonly Guid OmnicastFederation = Named("OmnicastFederation");

        public static readonly Guid Plugin = Named("Plugin");

        public static readonly Guid ReverseTunnelClient = Named("ReverseTunnelClient");

        public static readonly Guid ReverseTunnelServer = Named("ReverseTunnelServer");

        public static readonly Guid SharingManager = Named("SharingManager");

        public static readonly Guid StreamManagement = Named("StreamManagement");

        public static readonly Guid ZoneManager = Named("ZoneManager");

        /// <summary>The kind of external system a federation role type connects to (Partition for the federation roles).</summary>
        public static ExternalSystemType GetExternalSystemType(this Guid roleType)
        {
            if (roleType == OmnicastFederation)
                return ExternalSystemType.Omnicast;
            return ExternalSystemType.None;
        }

        private static Guid Named(string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("RoleGuids." + name)));
            }
        }

        public static readonly Guid DirectoryFailover = Named("DirectoryFailover");

        public static readonly Guid UnitAssistant = Named("UnitAssistant");

        public static readonly Guid SecurityCenterFederation = Named("SecurityCenterFederation");

        /// <summary>The role type that connects to that kind of external system (the federation roles for Omnicast and
        /// Partition, a named id for the others, empty for None).</summary>
        public static Guid GetRoleType(ExternalSystemType externalSystemType)
        {
            switch (externalSystemType)
            {
                case ExternalSystemType.None:
                    return Guid.Empty;
                case ExternalSystemType.Omnicast:
                    return OmnicastFederation;
                case ExternalSystemType.Partition:
                    return SecurityCenterFederation;
                default:
                    return Named(externalSystemType.ToString());
            }
        }
    }
}
