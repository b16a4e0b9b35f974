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
        int iAutoVuGeocoding { get; }

        bool fXmlImportModule { get; }

        int iNumAutoVuDataExporterEndpoints { get; }

        int iNumAutoVuDataExporterJson2Endpoints { get; }

        int iNumAutoVuExternalSystem { get; }

        int iNumAutoVuFixedSharp { get; }

        int NumberOfMobiles { get; }

        int iNumOfWebClients { get; }

        int iNumOfClient { get; }

        bool ForensicSearch { get; }

        int RtspStreams { get; }

        bool ArchiverEncryption { get; }

        int NumberOfCameraIntegrityMonitors { get; }

        int NumberOfPrivacyProtectionStreams { get; }

        int RestrictedCamerasCount { get; }

        int EdgeAnalyticsCameras { get; }

        int PanoramicCameras { get; }

        int DVRInputs { get; }

        int AuxiliaryArchivers { get; }

        int CCTVKeyboards { get; }

        int FailoverArchivers { get; }

        string KiwiModule { get; }

        string szSystemID { get; }

        string szCompany { get; }

        string szTechnicalSupport { get; }

        string szPackageName { get; }

        string szSmaNumber { get; }

        string szSmaType { get; }

        string AdditionalInformation { get; }

        System.DateTime dateFinish { get; }

        System.DateTime smaExpirationDate { get; }

        string szPurchaseOrderContent { get; }

        string szPurchaseOrderView { get; }

        bool SecurityCenterCompact { get; }

        bool fEmail { get; }

        bool WebSDK { get; }

        bool MediaSdk { get; }

        bool PluginSdk { get; }

        bool AssetManagement { get; }

        int iNumOfFederation { get; }

        int AdfsRolesCount { get; }

        int Saml2RolesCount { get; }

        int OpenIdRolesCount { get; }

        int FailoverDirectories { get; }

        int iNumOfInputs { get; }

        int NumberOfMobileServers { get; }

        int IngestionDataSourcesCount { get; }

        int iNumOfCardholders { get; }

        bool fAntipassback { get; }

        bool fMaxOccupancy { get; }

        bool fPeopleCounting { get; }

        bool fUSBReader { get; }

        bool SmartCardEncoding { get; }

        int iNumOfController { get; }

        int iNumOfMobileCredManager { get; }
    }
}
