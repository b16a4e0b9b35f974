/*
 * Lists role kinds, grouped by comments into directory, archiver, system maintenance and web
 * roles, with MobileRole after the groups. No values are assigned, so each number is the member's
 * position: None is 0 and AccessManager 1. Inserting or reordering members shifts every later
 * number.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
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
