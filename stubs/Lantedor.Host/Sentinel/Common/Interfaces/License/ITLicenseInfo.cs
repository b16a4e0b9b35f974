// Stand-in for the host platform's licence of a system (counts of licensed items and licensed options). Licence
// stand-ins answer "not licensed": an implementation gives 0 and false unless a test grants an item.
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Synergis.Common.Interfaces.SDKCertificate;

namespace Lantedor.Sentinel.Common.Interfaces.License
{
    public interface ITLicenseInfo
    {
        /// <summary>The licence's entries, by item.</summary>
        ILicenseObject ActualLicenseObject { get; }

        /// <summary>The licence's option for that item, or null when the licence has none.</summary>
        LicenseOption GetLicenseOption(LicenseItem item);

        /// <summary>The licence option of that id, or null when the licence does not have it.</summary>
        Lantedor.Synergis.Common.Licenses.LicenseOption GetLicenseOption(string licenseIdentifier);

        bool AdvancedAutomation { get; }

        bool AutoVuFeaturesEnabled { get; }

        bool BasicAutomation { get; }

        bool CameraAudio { get; }

        bool CameraBlocking { get; }

        bool Charts { get; }

        int CustomCameras { get; }

        bool Dashboards { get; }

        bool DesfireConfiguration { get; }

        bool EdgeRecording { get; }

        int EntitySyncronizers { get; }

        bool HardwareAcceleration { get; }

        bool Ingestion { get; }

        bool IntrusionDetectionEnabled { get; }

        bool MobileServerFeaturesEnabled { get; }

        int NumberOfIncidentManagers { get; }

        int NumberOfPromotionCameras { get; }

        bool OmnicastFeaturesEnabled { get; }

        bool PlanManagerAdvancedMap { get; }

        bool PlanManagerArcGIS { get; }

        bool PlanManagerBasic { get; }

        bool PlanManagerGIS { get; }

        bool PlateFinder { get; }

        bool RemoteSecurityDesk { get; }

        bool SupportsCustomFields { get; }

        bool SynergisFeaturesEnabled { get; }

        bool ThreatLevel { get; }

        bool fBadge { get; }

        bool fCSVImport { get; }

        bool fMacro { get; }

        bool fSynergisIX { get; }

        bool fVisitors { get; }

        int iAutoVuMapping { get; }

        int iCustomField { get; }

        int iNumAutoVuCityParkingEnforcement { get; }

        int iNumAutoVuLawEnforcement { get; }

        int iNumAutoVuLightParkingEnforcements { get; }

        int iNumAutoVuMlpiPatrollers { get; }

        int iNumAutoVuMotoscans { get; }

        int iNumAutoVuParkingZones { get; }

        int iNumAutoVuPatrollersWithMapInfo { get; }

        int iNumAutoVuUniversityParkingEnforcement { get; }

        int iNumOfActiveDirectories { get; }

        int iNumOfCameras { get; }

        int iNumOfCashRegisters { get; }

        int iNumOfIntrusionUnits { get; }

        int iNumOfOutputs { get; }

        int iNumOfReaders { get; }

        int iNumReverseTunnelClient { get; }

        int iNumReverseTunnelServer { get; }

        /// <summary>The SDK certificates the licence grants (empty when it grants none).</summary>
        IEnumerable<SDKCertificateInfo> GetCertificates();
    }
}
