// Wire model of the online service, in the shape that the modules' own models map to by name.
namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    public enum RoleType
    {
        None,

        // DIRECTORY
        AccessManager,
        SharingManager,
        ActiveDirectory,
        DirectoryFailover,
        Adfs,
        Federation,
        HealthMonitoring,
        IntrusionDetection,
        LicensePlateManager,
        Omnicast,
        Plugin,
        PointOfSale,
        TaskAutomation,
        WebSdk,
        ZoneManagement,

        // ARCHIVER ROLE
        Archiver,
        AuxiliaryArchiver,
        StreamManagement,

        // SYSTEM MAINTENANCE
        MediaGateway,
        PrivacyProtector,

        // WEB
        MapManagerRole,
        WebApplication,
        BwcManager,
        UnitAssistantRole,
        ReverseTunnelServer,
        ReverseTunnelClientRole,
        RestRole,

        MobileRole
    }
}
