// Model of the Security Center platform server's answers, in the shape the modules map from by name.
namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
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
