// Stand-in for the host platform's licence items (members as the client names them).
namespace Lantedor.Platform.Interfaces.License
{
    public enum LicenseItem
    {
        ActiveDirectories,
        AutoVuCityParkingEnforcementCount,
        AutoVuLawEnforcementCount,
        AutoVuMapping,
        AutoVuMlpiPatrollerCount,
        AutoVuMotoscanCount,
        AutoVuParkingEnforcementLightCount,
        AutoVuPatrollersWithMapInfoCount,
        AutoVuUniversityParkingEnforcementCount,
        AutovuParkingZoneCount,
        Cameras,
        CashRegisters,
        CustomCameras,
        CustomField,
        EntitySynchronizers,
        IntrusionUnits,
        NumberOfIncidentManagers,
        Output,
        PersonalIdentityVerification,
        PromotionCameras,
        Reader,
        ReverseTunnelClient,
        ReverseTunnelServer,
        SaaSSystem,
        SipeliaBase,
        SipeliaCommunicationPackage,
        SipeliaFullDuplexConnection,
        UseEnhancedCardholderManagementPlugin
    }
}
