/*
 * Decides whether a feature, identified by a GUID, should be offered in the current client
 * session. CheckAvailability first sends the GUID through IsAvailable, which applies the
 * compact-mode allow list and the FeatureAvailabilityManager catalogue. It then runs an evaluator
 * looked up in a static GUID-to-delegate table that the static constructor fills. Evaluators
 * combine more catalogue lookups with licence bits and counts, user privileges, feature-flag
 * categories, configuration settings and the application type. Initialize must be called with a
 * workspace first: it sets Workspace and Proxy and subscribes handlers that clear the lazily
 * loaded licence and system configuration caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Configuration;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.FeatureManagement;
using Lantedor.Platform.Common;
using Lantedor.Platform.Common.PlatformFeatureFlags;
using Lantedor.Platform.Configuration;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Sentinel.Common.XmlBusinessObjects.SystemConfig;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Configuration.Sections;
using Lantedor.Synergis.Configuration.Settings.Sections;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.Configurations;

namespace Lantedor.Synergis.Windows.Data.FeatureManager
{
    /// <summary>
    /// Handles some special cases for feature availability
    /// </summary>
    public class FeaturesAvailabilityHelper
    {
        #region Fields
        /// <summary>
        /// Shared by every instance. Each evaluator receives the instance it runs for, so it reads
        /// that instance's workspace and licence.
        /// </summary>
        private static readonly Dictionary<Guid, Func<FeaturesAvailabilityHelper, bool>> s_featureGuids = new Dictionary<Guid, Func<FeaturesAvailabilityHelper, bool>>();
        /// <summary>
        /// Read only when IsSecurityCenterCompact is true. Any GUID left out of this list is
        /// unavailable in that mode, whatever the catalogue or the evaluator says.
        /// </summary>
        private static readonly List<Guid> m_scOnlineFeatures = new List<Guid>
        {
            new Guid("EEC4CA5A-F324-4A4A-B817-7DACD8D8815E"),
            new Guid("510597E5-1F0F-4A54-BD66-42FF3A854C18"),
            new Guid("D491F8DE-4C00-4e68-A7D3-C7DC686AF9EB"),
            new Guid("9DE81582-7A8F-4C4F-AF7A-9D44B947C502"),
            new Guid("16da536e-c856-4d0d-ab27-d0130eafbe1d"),
            new Guid("9C20493C-96FE-41AF-BE80-56E8C75636A0"),
            new Guid("2F402417-882B-4BB7-BCD1-D574F179C062"),
            new Guid("8501AB32-4592-4170-9E93-465C90955DF8"),
            new Guid("6DB1DA6C-ACBD-4429-AEBE-B5E2A2E02DC8"),
            new Guid("5fda8299-48d2-413b-98da-f93c07964ddb"),
            new Guid("67A1ADFE-4ED7-4dc8-8EB1-FFAE0E154F5F"),
            new Guid("80446DDB-1A73-4A36-B272-5B48691981D7"),
            new Guid("9686AEC1-1E7E-4C34-B4F0-498C96E35FFB"),
            new Guid("C8A59B58-B5B0-4BE0-8A68-90A4B856A6B5"),
            new Guid("{5D526C9C-ADD1-4588-8C95-64EB7235BC68}"),
            new Guid("{F8D1F181-B11C-4FFA-AA44-1B9BAB48F332}"),
            new Guid("{4B7ED598-C1C5-4132-8381-AA7CC58CA412}"),
            new Guid("{2B6D7A26-B470-4C17-B0A9-CEC8A2503651}"),
            new Guid("{5996BA57-16B0-4E6E-8A78-CE8735EFFAA2}"),
            new Guid("{675081E8-71EE-4C67-A7E9-9CEE5717DE40}"),
            new Guid("{A872581D-EDDD-43C2-B2E9-B5ACDBAACF01}"),
            new Guid("{15BB8977-FE47-434E-99C5-E205C36EA801}"),
            new Guid("{14391F0C-3A56-4D2E-8919-CF6AF3378718}"),
            new Guid("{E1D8B38C-B8AC-4A7F-AC96-9367784EDBBA}"),
            new Guid("{21B2367B-2FAD-431A-A8BD-D8F614B557A7}"),
            new Guid("{26BFE55B-F589-4B11-934B-81EC84EBD118}"),
            new Guid("{19171CF6-B8A3-4EB6-8ECB-C52A0A1C8EFE}"),
            new Guid("{8A8E6BD8-4F99-4126-A7C6-8001B29563AA}"),
            new Guid("{34C05B57-C33A-4eed-BA10-979E4D196765}"),
            new Guid("{509E0B9A-D91F-4BFD-8A7E-8E16FEBF48E7}"),
            new Guid("{76BE13E8-26AC-4796-99EB-30D731BF78E0}"),
            new Guid("{9C028DC1-DF45-40ED-8113-C308736AE068}"),
            new Guid("{CC16FFCD-EF37-4F16-895F-BBD10989437B}"),
            new Guid("{F57BBA25-9E99-4466-B392-74211C8097BD}"),
            new Guid("{00C420E8-80DF-4D49-BC96-316B8B0C75E5}"),
            new Guid("{3E951E0E-C6AC-4845-87DE-C9F5563088F5}"),
            new Guid("{F5F02CE9-E00A-43D6-A63D-8337BEAC6E45}"),
            new Guid("{240C426B-60AF-494F-997C-48391FEA9E5C}"),
            new Guid("{B7923837-A0E9-4A16-9A87-5E923A2DE9B2}"),
            new Guid("{25BF4AD6-303D-40F0-A061-9C470193DA7F}"),
            new Guid("{22E0A115-08DB-42B0-A49A-4E1DC2278389}"),
            new Guid("{1C1BA9A0-1E2F-4988-93A9-BE422A24C5D7}"),
            new Guid("{E77E3785-6E1C-477C-AD64-EAB38F16D819}"),
            new Guid("{B85051D3-16F6-401D-9F14-9ED26DC0D6D4}"),
            new Guid("{80E8608D-B2EA-4673-BEBF-D52EF82E976E}"),
            new Guid("{99AAE552-714E-4DCA-8EBA-3C6EF9EBDDCD}"),
            new Guid("{14D20507-EFCA-44E5-86EC-E4D1198A5BA2}"),
            new Guid("{49B62F83-8CC0-40B9-9A3B-3A5B965C4EA0}"),
            new Guid("{90A3934D-5CE2-41af-B7E5-64F2EF33B48C}"),
            new Guid("{3D3A98C4-E6AA-487E-A12F-28FB8759920C}"),
            new Guid("{4B95DEE0-29ED-40c2-A301-C66F69693329}"),
            new Guid("{6C73D04E-D785-443C-BB51-2229D28DF458}"),
            new Guid("{8DF85FE9-E5CF-4173-B87E-0D91C898BEB6}")
        };
        /// <summary>
        /// Backing field for License. Null means either not yet loaded or cleared by
        /// OnWorkspaceDisconnected or by a licence-flagged entity invalidation; the next License
        /// read fills it again from SystemConfiguration.
        /// </summary>
        private ITLicenseInfo m_licenseInfo;
        /// <summary>
        /// Backing field for SystemConfiguration. Only OnWorkspaceDisconnected clears it, so after
        /// a licence update the licence is re-read from this same cached configuration object.
        /// </summary>
        private IBOSystemConfiguration m_systemConfiguration;
        #endregion

        #region Properties
        /// <summary>
        /// Only a non-null licence is cached. While the system configuration or its licence is
        /// missing, each read tries again. The cache is cleared on disconnection and when a licence
        /// update arrives.
        /// </summary>
        private ITLicenseInfo License
        {
            get
            {
                // A cached licence is returned as is. Whether it is current depends on the
                // invalidation handler attached in Initialize clearing this field when a licence
                // update arrives.
                if (m_licenseInfo != null)
                {
                    return m_licenseInfo;
                }

                // The first SystemConfiguration read may load and cache the configuration. The
                // second read then returns that same cached object, so both reads see one
                // configuration.
                if (SystemConfiguration != null && SystemConfiguration.License != null)
                {
                    // Caching here means the many evaluators that test License != null and then
                    // read its members, often several times in one expression, do not go back to
                    // the configuration each time.
                    m_licenseInfo = SystemConfiguration.License;
                    return m_licenseInfo;
                }

                // A null licence sends most licence-gated evaluators down their logged-off path.
                // The simple licence checks then keep their default of true, while those that
                // start from false, such as the import tool, visitors and ingestion checks, stay
                // false.
                return null;
            }
        }

        /// <summary>
        /// Reads Proxy.EntityManager, so it needs Initialize to have set a non-null Proxy. Only a
        /// non-null result is cached. Disconnection clears it; a licence change does not.
        /// </summary>
        private IBOSystemConfiguration SystemConfiguration
        {
            get
            {
                if (m_systemConfiguration != null)
                {
                    return m_systemConfiguration;
                }

                if (Proxy.EntityManager.SystemConfiguration != null)
                {
                    // The entity manager property is read again, and this second read is the value
                    // that is cached and returned.
                    m_systemConfiguration = Proxy.EntityManager.SystemConfiguration;
                    return m_systemConfiguration;
                }

                // Callers such as IsLicenseExceeded and the License getter treat null as "no data
                // yet" and fall back to their defaults instead of failing.
                return null;
            }
        }

        /// <summary>
        /// Copied from workspace.Proxy in Initialize and may be null. Most evaluators test it
        /// through Proxy?.IsLoggedOn == true, which is false both for a null proxy and for a proxy
        /// that is not logged on.
        /// </summary>
        private IDatastoreProxy Proxy { get; set; }

        /// <summary>
        /// Null until Initialize runs. CheckAvailability, HasPrivilege, RetrieveFeatureFlagCategory
        /// and most of the Is...Supported helpers test it before doing any session-specific work.
        /// </summary>
        private IWorkspace Workspace { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Maps feature GUIDs to their evaluators. Entries returning a constant false hide that
        /// feature whatever the catalogue says.
        /// </summary>
        static FeaturesAvailabilityHelper()
        {
            // This constant false applies only once Initialize has set Workspace. Before that,
            // CheckAvailability returns true without consulting this table, so even this GUID
            // reports available.
            Register("D15AB1ED-D15A-B1ED-D15A-B1EDD15AB1ED",
                     _ => false);
            // The reporting evaluator also refuses compact mode. This GUID is absent from
            // m_scOnlineFeatures, so IsAvailable already rejects it in that mode before the
            // evaluator runs.
            Register("374782C1-2B10-44EC-9D25-ACDCBB702188",
                     t => t.CheckReportingAvailability());
            Register("1B31B31E-A4A0-4491-AA7D-E0F0B4425D37",
                     t => t.CheckActiveDirectoryAvailability());
            // The licence-only part of the Active Directory check is registered under its own
            // GUID. A caller can therefore test the licence separately, while the feature GUID
            // above needs both the catalogue and this licence result.
            Register("6E39F2AE-8DAA-47FA-96E0-E9C8E0A9E6DD",
                     t => t.CheckActiveDirectoryLicenseAvailability());
            Register("74359F4C-54BE-48B4-9FDE-E0FF470126CA",
                     t => t.CheckActivityTrailsAvailability());
            Register("40A27E5F-C989-4476-B41C-E2403BF6514B",
                     t => t.CheckActivityTrailsReportAvailability());
            Register("4E68DE20-CB66-40f2-BD52-90DD7A011D20",
                     t => t.CheckAlarmAvailability());
            Register("FA3AC66D-8B8D-426E-8C3E-3B7E46576E48",
                     t => t.CheckAlarmMonitoringAvailability());
            Register("665D7AB3-08A5-4EC0-8EEF-E46FE927B381",
                     t => t.CheckAnalogMonitorAvailability());
            Register("10402F15-FA8C-4274-B81E-515B393A04FE",
                     t => t.CheckApplianceAvailability());
            // The inverted appliance check runs only if this GUID's own catalogue entry passes the
            // gate in CheckAvailability. After that, its result depends on the appliance GUID's
            // catalogue entry, not on this one.
            Register("D7755B0A-DFC4-44d9-AAB6-836AA811B5CC",
                     t => t.CheckApplianceInvertedAvailability());
            // This GUID also appears in m_scOnlineFeatures. Its evaluator needs the video GUID,
            // which is listed as well, so the feature can still pass in compact mode.
            Register("80446DDB-1A73-4A36-B272-5B48691981D7",
                     t => t.CheckArchivingEventsAvailability());
            Register("271DCE2F-C99D-46ac-9B98-B9BA99EEE13D",
                     t => t.CheckAudioAvailability());
            Register("25FFE31F-F1E5-4D9D-B056-BC410F3D4B5C",
                     t => t.CheckAudioCameraAvailability());
            Register("2A819EB9-AF71-4232-8F36-0CB2964CBD79",
                     t => t.CheckAuditTrailsAvailability());
            Register("791FBB16-F4AD-45B5-9E8B-9B896B001B42",
                     t => t.CheckAuditTrailsReportAvailability());
            Register("64436af5-fefd-42f4-a618-9d6c8c564d99",
                     t => t.CheckAutoVuAvailability());
            Register("B2DBA9FA-DFD5-46B6-879C-F8B81ECDFF35",
                     t => t.CheckAutoVuInventoryAvailability());
            Register("90363A11-1EF3-407c-8553-9F85245A20B7",
                     t => t.CheckAutoVuLicenseAvailability());
            Register("38EEB1B9-CC55-4934-BA87-2F30765667E2",
                     t => t.CheckAutoVuMappingAvailability());
            Register("7998D286-6F02-4F55-99D1-F0A92BB099B0",
                     t => t.CheckBadgeAvailability());
            Register("31D9D63D-26BC-4DE2-975E-7882DA5FCB17",
                     t => t.CheckBadgeLicenseAvailability());
            Register("B9D54698-EF67-42E4-BBAB-16A4409DE9E4",
                     t => t.CheckCameraBlockingAvailability());
            Register("b0587a28-8377-42c8-ace5-a6a115f55a10",
                     t => t.CheckCardRequestAvailability());
            Register("93280AFC-320A-451A-AD74-8CB61E7B51BB",
                     t => t.CheckChartsAvailability());
            // Listed in m_scOnlineFeatures, so compact mode lets it through IsAvailable. The
            // evaluator still refuses SaaS application types before it reads the catalogue.
            Register("EEC4CA5A-F324-4A4A-B817-7DACD8D8815E",
                     t => t.CheckConfigToolAvailability());
            Register("C0F5215E-BDA4-4B05-B165-9BE00E564670",
                     t => t.CheckCustomFieldAvailability());
            Register("4B840908-E30A-46EC-9230-A76081D7E6D3",
                     t => t.CheckEdgeRecordingAvailability());
            Register("F581336A-885A-4D51-9490-203454B131A1",
                     t => t.CheckEntityMonitoringAvailability());
            Register("6968CAA7-8308-4756-BC0F-194DC50A32E9",
                     t => t.CheckEntitySynchronizerFeatureAvailability());
            Register("9BDB12F7-2B9B-4E0A-82BD-5852F844087F",
                     t => t.CheckEntitySynchronizersLicenseAvailability());
            // Listed in m_scOnlineFeatures, together with the video GUID its evaluator calls
            // through CheckOmnicastAvailability. Hardware acceleration can therefore pass in
            // compact mode.
            Register("9686AEC1-1E7E-4C34-B4F0-498C96E35FFB",
                     t => t.CheckHardwareAccelerationAvailability());
            Register("80E2C178-C0BA-4247-8720-44A0AC16A2FD",
                     t => t.CheckHardwareInventoryReportAvailability());
            Register("418C7100-EAC6-453A-B817-BF905667F8CA",
                     t => t.CheckHealthEventReportAvailability());
            Register("4F06BDC4-160F-453b-AAED-195156E2A85E",
                     t => t.CheckHealthMonitoringAvailability());
            Register("04D4AFC1-A417-4AB2-8307-1A572AB16E78",
                     t => t.CheckHealthStatisticsReportAvailability());
            Register("5fb2e086-6149-4f03-ae3c-9ec3b4f72978",
                     t => t.CheckHotActionAvailability());
            Register("f6b0aa00-6183-4005-851d-a33a397168d5",
                     t => t.CheckHotListAvailability());
            Register("D77258AC-2743-4C11-A56D-F03CEC688A3A",
                     t => t.CheckHotlistAndPermitEditorAvailability());
            // A second constant-false entry. Like the first, it still yields true before
            // Initialize, because CheckAvailability does not reach the table when Workspace is
            // null.
            Register("D399626E-852B-4B11-8E0C-95D6528EE9B5",
                     _ => false);
            Register("17D35945-6AD7-48B1-9F35-FDC7918773FF",
                     t => t.CheckImportToolAvailability());
            Register("3CDE08A0-4442-4B31-BD4E-6BA97A10064C",
                     t => t.CheckIncidentConfigurationAvailability());
            Register("2832A7AE-25F0-418C-9795-A7F5EF336833",
                     t => t.CheckIncidentMonitoringAvailability());
            Register("9416A81E-57BD-443E-A45E-445626A448A9",
                     t => t.CheckIncidentReportAvailability());
            Register("DDF556C1-8F8B-4270-98A5-53184535394B",
                     t => t.CheckIncidentReportMCAvailability());
            Register("E0DE2CE8-8489-453A-B274-3F700FF15928",
                     t => t.CheckIncidentBaseReportMCAvailability());
            Register("884A2A13-FAA1-4412-9EDE-55A7081E795C",
                     t => t.CheckIncidentProfilesReportMCAvailability());
            Register("B4011CF8-00BA-4B93-90F6-C6EE4026EB03",
                     t => t.CheckIncidentsAvailability());
            Register("9fa21823-d7a7-4926-960c-1e43dce203cb",
                     t => t.CheckIntrusionDetectionAvailability());
            Register("237A35D2-8C07-408e-AE79-14B3A0127CC1",
                     t => t.CheckIntrusionDetectionLicenseAvailability());
            Register("A2EF1694-F1BD-4110-BB24-F4325AFA630E",
                     t => t.CheckIntrusionDetectionManagementAvailability());
            // The evaluator for this GUID reads a workspace diagnostic option rather than any
            // licence or catalogue data of its own.
            Register("60445753-0BBB-4607-B4B0-2E91BD522574",
                     t => t.CheckLabsLantedorUpdateAvailability());
            Register("9614DECE-C7A3-4940-A799-18EE6D7D9593",
                     t => t.CheckLogicalViewAvailability());
            Register("1C28DE04-AB8C-4C10-814D-CDA5F2D10345",
                     t => t.CheckMissionControlIncidentsAvailability());
            Register("857C757E-5940-439C-86AD-1FB788119A78",
                     t => t.CheckMissionControlIncidentsLicenseAvailability());
            Register("AFF08AA3-37F8-45f8-B674-A492C6E05C7B",
                     t => t.CheckMacroAvailability());
            Register("9B3AF36D-210E-40fd-80D8-25EDDAABBFC4",
                     t => t.CheckMacroLicenseAvailability());
            // The braces make no difference: new Guid accepts the braced form, and the dictionary
            // compares Guid values, not strings.
            Register("{4837475C-8386-4513-B288-D679D85B65DD}",
                     t => t.CheckMapDesignerAvailability());
            Register("{D37690E8-3F26-4F9F-80CA-5C1528FE46EA}",
                     t => t.CheckMapMonitoringAvailability());
            Register("6b6b5c14-2bb9-4c60-b6f7-0f99d3e42e2c",
                     t => t.CheckMlpiAvailability());
            // Listed in m_scOnlineFeatures. Its evaluator also needs the Surveillance privilege
            // once a session is logged on.
            Register("510597E5-1F0F-4A54-BD66-42FF3A854C18",
                     t => t.CheckMonitoringAvailability());
            Register("6EA2332D-D684-4245-989E-22AE4A781CCF",
                     t => t.CheckPlateFinderAvailability());
            // Listed in m_scOnlineFeatures, but its evaluator also calls IsAvailable on a second
            // GUID that has its own compact-mode and catalogue outcome.
            Register("D491F8DE-4C00-4e68-A7D3-C7DC686AF9EB",
                     t => t.CheckNetworkAvailability());
            // The video availability check registered here is also called directly by many other
            // evaluators, so its catalogue entry and licence bit affect all of them.
            Register("5fda8299-48d2-413b-98da-f93c07964ddb",
                     t => t.CheckOmnicastAvailability());
            Register("67A1ADFE-4ED7-4dc8-8EB1-FFAE0E154F5F",
                     t => t.CheckOmnicastLicenseAvailability());
            Register("41EF454B-4FB1-45F2-8ABF-61946C0F4368",
                     t => t.CheckOutputBehaviorAvailability());
            Register("499af6f0-975e-44c5-bf0b-4db27227b1bd",
                     t => t.CheckOvertimeAvailability());
            Register("17ACC525-003F-4804-BCD5-A05216FB9FE5",
                     t => t.CheckOvertimeParkingLotAvailability());
            Register("105E19B3-5BC4-4DBA-8AC2-1700367662EC",
                     t => t.CheckParkingManagementAvailability());
            Register("9260e773-4d06-4778-99e6-a638b2e4e6e1",
                     t => t.CheckPartitionAvailability());
            Register("e3620f7e-7391-452b-a4b0-35fdbb316135",
                     t => t.CheckPermitAvailability());
            // The four map licence tiers are each registered under their own GUID. The designer
            // and monitoring evaluators call only the basic-tier check.
            Register("A518242D-8164-44DD-A1DC-D26BB2F23D29",
                     t => t.CheckMapArcGISLicenseAvailability());
            Register("F2F08CAC-A74A-4BBD-8BEC-8804CE99039E",
                     t => t.CheckMapAdvancedLicenseAvailability());
            Register("68D558A3-0B14-489B-BCBD-18AE2109E344",
                     t => t.CheckMapBasicLicenseAvailability());
            Register("39889E92-6622-44E2-B08D-3D7C3FC50D03",
                     t => t.CheckMapStandardLicenseAvailability());
            Register("{70D1C2F8-A54E-4F9D-98BC-5CC7FA95B654}",
                     t => t.CheckMobileAvailability());
            Register("{585042C1-0883-4432-9B45-B99573866F34}",
                     t => t.CheckMobileLicenseAvailability());
            Register("640DDBAE-2E74-11E2-AF9E-7C096188709B",
                     t => t.CheckPermitRestrictionAvailability());
            // The duplicate reads report is controlled by a named feature flag read through
            // GetFeatureFlag, in addition to its catalogue entry.
            Register("2F13B9CE-98DE-4C37-B567-D96D47D7120E",
                     t => t.CheckDuplicateReadsReportAvailability());
            Register("530F4C04-DF40-45E1-914B-0ECC5EEC2D9F",
                     t => t.CheckPluginAvailability());
            Register("2ED428A2-B966-44AE-8C59-A4AC2E20A075",
                     t => t.CheckReadersLicenseAvailability());
            Register("481a58db-9b90-48d6-85a2-a03134165a8b",
                     t => t.CheckRemoteSecurityDeskAvailability());
            Register("A7DE1347-B80D-487d-BCBE-3D7DEBCA3EB3",
                     t => t.CheckRemoteSecurityDeskLicenseAvailability());
            Register("465CF89C-A35F-4551-BD94-D5718EFCAD68",
                     t => t.CheckRemotingAvailability());
            Register("D39E8EC3-644A-4f70-B94B-F39C7F15F4D5",
                     t => t.CheckSavedTasksAvailability());
            Register("16da536e-c856-4d0d-ab27-d0130eafbe1d",
                     t => t.CheckSecurityDeskAvailability());
            Register("3b68e4de-4e4e-406f-9212-41f340717a6a",
                     t => t.CheckSynergisAvailability());
            Register("0B096497-48EA-4bfd-8FA2-4EE3F1B5F6F3",
                     t => t.CheckSynergisLicenseAvailability());
            Register("B6915835-CDE7-4406-8F6F-0EFB79A6A343",
                     t => t.CheckSynergisIXAvailability());
            // Listed in m_scOnlineFeatures. The evaluator adds the SystemTask privilege.
            Register("9C20493C-96FE-41AF-BE80-56E8C75636A0",
                     t => t.CheckSystemConfigAvailability());
            Register("EF6B5F80-C7A6-47F5-9249-B3DECBBA17F3",
                     t => t.CheckSystemStatusAvailability());
            Register("DBC4FC21-9BC5-4A88-8BE8-26818DCB5C62",
                     t => t.CheckTargetPosReportAvailability());
            Register("6F1C614F-EB16-4198-81DC-05131C55AD2C",
                     t => t.CheckThreatLevelAvailability());
            Register("BB667185-5124-4824-BAE5-8C049BC6643B",
                     t => t.CheckThreatLevelLicenseAvailability());
            Register("91fe9857-b3de-478e-b6ba-ff534ff5af86",
                     t => t.CheckTimeZoneAvailability());
            // Listed in m_scOnlineFeatures. Its evaluator has a branch that accepts compact mode
            // in place of the enrollment setting.
            Register("2F402417-882B-4BB7-BCD1-D574F179C062",
                     t => t.CheckUnitEnrollmentAvailability());
            // Listed in m_scOnlineFeatures. The evaluator adds the ConvertExportedFiles privilege.
            Register("C8A59B58-B5B0-4BE0-8A68-90A4B856A6B5",
                     t => t.CheckVideoConvertExportedFilesAvailability());
            Register("F0480462-076C-4C68-82FC-238DA393E868",
                     t => t.CheckVisitorsAvailability());
            Register("43EC8D82-BBDF-4A05-B678-B40F696FE9CA",
                     t => t.CheckVisitorsLicenseAvailability());
            Register("BB21EDC0-271B-4424-B4AF-06774308049D",
                     t => t.CheckVisitorManagementAvailability());
            Register("8F3D8354-C176-4E10-95CC-6A473C860875",
                     t => t.CheckVideoAnalyticsAvailability());
            Register("DEFC8BDC-8B49-42A8-B4ED-02C2C857F3C3",
                     t => t.CheckVisualTrackingAvailability());
            Register("1E2C278E-CFD0-4984-AA42-B4F3691D01C5",
                     t => t.CheckZoneManagerAvailability());
            Register("38454E56-D473-411E-A2D8-4DF95D8CFC83",
                     t => t.CheckBlockVideoAvailability());
            Register("C6A1996D-8F72-4283-A912-C1EA301E88D7",
                     t => t.CheckProtectVideoAvailability());
            Register("580A1918-559D-4BC6-A800-3F0766F88542",
                     t => t.CheckAudioAnalyticsAvailability());
            Register("335094A7-7F14-464F-9216-64A20E434042",
                     t => t.CheckTemporaryCardholderAccessAvailability());
            Register("D3F383DD-50D9-4925-AF04-8B6863AE3695",
                     t => t.CheckDESFireXMLToolAvailability());
            Register("7D19467C-0B3F-415A-86D8-14336B9D97D7",
                     t => t.CheckDESFireXMLLicenseAvailability());
            Register("9A4E7CB2-BF91-4183-88BA-3A6B8A2BB42B",
                     t => t.CheckDashboardAvailability());
            Register("BA860009-158A-4730-AEE9-E15AD309FC00",
                     t => t.CheckHealthMonitoringDashboardAvailability());
            Register("432E2E7E-1501-4267-B2D4-D3D066D30EEE",
                     t => t.CheckUnitAssistantAvailability());
            Register("BB865BD5-C471-411A-AF0D-972D963C5176",
                     t => t.CheckRenewExpiringCertificatesAvailability());
            Register("BB7AF45D-CBF9-4725-A693-59C59235D691",
                     t => t.CheckReverseTunnelAvailability());
            Register("0BE14D8D-15E3-4040-B7F8-734D264BBEE1",
                     t => t.CheckReverseTunnelLicenseAvailability());
            Register("117F3E9F-C39E-42F5-99CC-DDBDC4AF7AAB",
                     t => t.CheckReverseTunnelServerAvailability());
            Register("D48744D0-1479-49BF-B4A2-A4CD4B73FD9F",
                     t => t.CheckReverseTunnelServerLicenseAvailability());
            Register("CEDE2FB6-22DE-4C6B-BA46-D8CF173F1FC4",
                     t => t.CheckPatrollerAvailability());
            // Each call passes its own LicenseItem to the shared communications evaluator.
            Register("FDA1549D-44C8-4120-B04F-3198538D242C",
                     t => t.CheckCommunicationsLicenseAvailability(LicenseItem.SipeliaBase));
            Register("34252703-087F-4749-86DB-E42EA1F7A971",
                     t => t.CheckCommunicationsLicenseAvailability(LicenseItem.SipeliaCommunicationPackage));
            Register("37370355-AFA3-4C25-A66A-07716CDD6929",
                     t => t.CheckCommunicationsCallReportTaskAvailability());
            Register("665D55AF-1841-4725-9C7D-EFA0183DE018",
                     t => t.CheckCommunicationsLicenseAvailability(LicenseItem.SipeliaFullDuplexConnection));
            // Two GUIDs share the basic-automation licence evaluator. This first GUID is also the
            // catalogue entry that every correlation flag check looks up through IsAvailable.
            Register("C02F138A-B353-4678-85FF-6F65AC2F9776",
                     t => t.CheckCorrelationLicenseAvailabilty());
            // The second GUID bound to the same BasicAutomation licence check.
            Register("974DCAE0-F69A-44CB-B0CD-8E63EBE7F789",
                     t => t.CheckCorrelationLicenseAvailabilty());
            // The advanced-automation GUID registered here is the catalogue entry that the
            // aggregation widget check looks up.
            Register("229C5C06-F247-4E69-8CDD-472B2C9CD928",
                     t => t.CheckAdvancedAutomationAvailabitilty());
            Register("A4FE4F49-CC24-4F7D-94D1-27B00D60F827",
                     t => t.CheckCorrelationDefaultTextSearchAvailability());
            Register("DC967A66-E5A1-48AE-BFD7-4B79BA4CA542",
                     t => t.CheckCorrelationMapSearchAvailability());
            Register("D4E0B44D-783B-4234-89EA-86EE3550CF40",
                     t => t.CheckCorrelationMapTimelineAvailability());
            Register("3D127C50-290D-4126-924A-3D55C5B76548",
                     t => t.CheckCorrelationVideoTimelineAugmentationAvailability());
            Register("2121584D-A518-48DF-A96A-CD697EA9FE79",
                     t => t.CheckCorrelationQrCodeAvailability());
            Register("39211AAE-1947-455B-8E0D-FBFD99F2A24F",
                     t => t.CheckCorrelationReportAvailability());
            Register("E0B17439-CFB5-4135-BAF2-425A894DDFB9",
                     t => t.CheckCoincidenceReportAvailability());
            Register("28750D0E-7255-4A01-B996-002FD93FAF3C",
                     t => t.CheckAutomationRulesConfiguration());
            // The first ingestion GUID is also the catalogue entry consulted by the add-data and
            // custom-action checks.
            Register("1585ED20-5733-4759-B4D5-8A8EFA8861B6",
                     t => t.CheckIngestionLicenseAvailability());
            // A second GUID that shares the ingestion licence evaluator.
            Register("B24E45DB-A630-41E5-9A8A-1A4EE04798EB",
                     t => t.CheckIngestionLicenseAvailability());
            Register("D3D11804-42EF-4842-8D0F-D610DCBFFEC0",
                     t => t.CheckIngestionAddDataAvailability());
            // Each custom-action GUID passes itself into CheckIngestionCustomAction, which maps it
            // back to its own correlation flag. The string here and the Guid literal there must
            // name the same value.
            Register("02814BFC-0BB4-4F75-8B20-1A802B39CE3F",
                     t => t.CheckIngestionCustomAction(new Guid("02814BFC-0BB4-4F75-8B20-1A802B39CE3F")));
            Register("DA817397-C0F3-4CAF-AC8D-5CBFC5C9EEAE",
                     t => t.CheckIngestionCustomAction(new Guid("DA817397-C0F3-4CAF-AC8D-5CBFC5C9EEAE")));
            Register("93014755-CCC4-415F-B37D-065699BD9C61",
                     t => t.CheckIngestionCustomAction(new Guid("93014755-CCC4-415F-B37D-065699BD9C61")));
            Register("65A3C0A9-7771-448F-922F-C02D6FC4893B",
                     t => t.CheckAggregationWidgetAvailability());
            // Reads a custom licence entry; both logged off and a missing entry give false.
            Register("9A727E93-393B-49FD-95BD-9F0E866D0E06",
                     t => t.CheckUseEnhancedCardholderManagementPluginAvailability());
            // Reads a named advanced security setting from the system configuration entity rather
            // than from the licence.
            Register("B678934E-0671-4427-8E33-FB73F1B589DD",
                     t => t.CheckRemoveNeverExpireFromCardholdersAndCredentialsAvailability());
            Register("E4DF10D1-4B80-4496-B50C-3371650CF1BA",
                     t => t.CheckUseNewLineAsASeparatorWhenExportingAccessToAvailability());
            Register("4C020E7D-DFB5-4948-BD86-CF1441123FBA",
                     t => t.CheckPersonalIdentityVerificationAvailability());
            // Controlled by an access-rights feature flag category plus its catalogue entry.
            Register("76D96D56-E691-4484-9C03-FEBD327E2E7D",
                     t => t.CheckWorkstationManagementAvailability());
            Register("C26202E4-58AC-483D-BD83-D9F8708544C4",
                     t => t.CheckMaintenanceReasonAvailability());
            Register("4F11A7C2-4A3C-453A-A4A4-F263B9833CB0",
                     t => t.CheckExtendedHardwareSearchQueryAvailability());
            Register("9306D5EF-4D9B-4793-AE34-14DDEE308286",
                     t => t.CheckUnifiedRulesAvailability());
            Register("977B7608-BDBC-4DFE-8BE8-062B2A9A7595",
                     t => t.CheckManagedDevicesAvailability());
            // The two SaaS entries are available only to the SaaS application types.
            // CheckSecurityDeskAvailability and CheckConfigToolAvailability refuse those same
            // types.
            Register("6AA31FAE-5F8D-4A8B-8D28-69D6F392FC5E",
                     t => t.CheckSaasConfigurationAvailability());
            Register("3DED8EB9-CE8E-40D7-82D8-4980EEC40286",
                     t => t.CheckSaasOperationAvailability());
        }
        #endregion

        #region Startup callbacks

        /// <summary>
        /// Both caches are dropped so the next session reads its own configuration and licence, not
        /// those of the previous server.
        /// </summary>
        private void OnWorkspaceDisconnected(object sender, LoggedOffEventArgs e)
        {
            // Workspace and Proxy are left set, and the event subscriptions stay in place. Only
            // the two caches are dropped.
            m_systemConfiguration = null;
            // Clearing only the licence would not be enough, because the License getter would
            // reload it from the configuration still held in m_systemConfiguration.
            m_licenseInfo = null;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Entry point for one feature. Before Initialize sets Workspace, every GUID returns true.
        /// The catalogue gate runs before the registered evaluator, so an evaluator can only narrow
        /// the result, never widen it. A GUID with no evaluator returns whatever the catalogue
        /// says.
        /// </summary>
        public bool CheckAvailability(Guid guid)
        {
            if (Workspace == null)
            {
                // Nothing else runs on this path: no compact-mode allow list, no catalogue and no
                // evaluator. So, for example, a constant-false GUID still reports true here.
                return true;
            }

            // guid.ToString() gives the lowercase form without braces, and IsAvailable parses it
            // back, so the format does not affect the lookup.
            if (!IsAvailable(guid.ToString()))
            {
                // A catalogue or compact-mode rejection ends the check, and the evaluator for this
                // GUID is never invoked.
                return false;
            }

            // Most evaluators call IsAvailable again on their own GUID. The repeat gives the same
            // answer, so it changes nothing.
            if (!s_featureGuids.TryGetValue(guid, out Func<FeaturesAvailabilityHelper, bool> featureMethod))
            {
                // Example: an unregistered GUID that the catalogue marks available returns true.
                // So does an unregistered GUID the catalogue does not know at all, since
                // IsAvailable defaults to available.
                return true;
            }

            // The evaluator receives this instance, so although the table is static, it reads this
            // helper's Workspace, Proxy and cached licence.
            return featureMethod(this);
        }

        /// <summary>
        /// Must run before any check that should reflect the real session, since a null Workspace
        /// makes CheckAvailability return true. Each call subscribes both handlers again.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            // Workspace must be assigned before the Disconnected subscription below, which goes
            // through the property.
            Workspace = workspace;
            // workspace must not be null, since workspace.Proxy is read here. A null Proxy is
            // allowed and only skips the invalidation subscription.
            Proxy = workspace.Proxy;
            // After a disconnection, the next session loads its own configuration and licence
            // through the lazy properties.
            Workspace.Disconnected += OnWorkspaceDisconnected;
            // Without a proxy there is no entity manager to listen to. The licence cache is then
            // cleared only by disconnection.
            if (Proxy != null)
            {
                // Only licence-flagged updates of the system configuration entity clear the
                // licence cache. The cached system configuration object is kept, and the licence
                // is read from it again on next use.
                Proxy.EntityManager.EntityInvalidated += (sender, args) =>
                {
                    // Reset license if system configuration has changed
                    if (args.Updates.Any(e =>
                        e.EntityGuid == Common.Guids.SystemConfiguration && e.ValidFlag.HasFlag(ValidFlags.License)))
                    {
                        // Example: an update batch whose only system configuration entry lacks the
                        // License flag leaves the cache intact. A batch where any one system
                        // configuration entry carries that flag clears it, whatever the other
                        // entries are.
                        m_licenseInfo = null;
                    }
                };
            }
        }

        /// <summary>
        /// Compares one licence item's current usage with its maximum from the system
        /// configuration. Many evaluators OR this with a non-zero licence count, so that an item
        /// whose usage is over the limit stays visible.
        /// </summary>
        public bool IsLicenseExceeded(LicenseItem licenseItem)
        {
            // Without a system configuration, no licence item is ever reported as exceeded.
            if (SystemConfiguration == null)
            {
                return false;
            }

            // SystemConfiguration is non-null after the test above and is now cached, so both
            // calls read the same configuration object.
            int usage = SystemConfiguration.GetLicenseItemUsage(licenseItem);
            int max = SystemConfiguration.GetLicenseItemMaxUsage(licenseItem);

            // A -1 on either side is never treated as exceeded. Example: usage 5 and max 3 gives
            // true; usage 5 and max -1 gives false; usage 3 and max 3 gives false, because the
            // comparison is strict.
            return usage > max && usage != -1 && max != -1;
        }
        #endregion

        #region Private methodes

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key. A GUID registered twice,
        /// even with different case or braces, makes the static constructor fail with
        /// TypeInitializationException and leaves the type unusable.
        /// </summary>
        private static void Register(string featureGuid, Func<FeaturesAvailabilityHelper, bool> evaluator)
        {
            // new Guid parses the string here. A malformed string therefore also breaks the static
            // constructor, with a FormatException wrapped in TypeInitializationException.
            s_featureGuids.Add(new Guid(featureGuid), evaluator);
        }
        /// <summary>
        /// Not logged on, or no licence, means available. Otherwise it needs the licence bit, the
        /// catalogue entry and video (Omnicast) availability.
        /// </summary>
        private bool CheckEdgeRecordingAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // IsAvailable on its own GUID repeats the gate CheckAvailability already passed.
                // The conditions that actually add anything are the EdgeRecording bit and video
                // availability.
                available = License.EdgeRecording && IsAvailable("4B840908-E30A-46EC-9230-A76081D7E6D3") && CheckOmnicastAvailability();
            }
            return available;
        }

        private bool CheckMaintenanceReasonAvailability()
        {
            // Reads a global maintenance configuration only. No licence, privilege or catalogue
            // lookup is made here, so the catalogue gate in CheckAvailability is the only other
            // condition.
            return MaintenanceConfiguration.Current.EnableReasons;
        }

        private bool CheckReportingAvailability()
        {
            // The compact-mode test here gives the same answer as the compact-mode rejection in
            // IsAvailable for this unlisted GUID, so in that mode the result is false either way.
            return IsAvailable("374782C1-2B10-44EC-9D25-ACDCBB702188") && !FeatureAvailabilityManager.IsSecurityCenterCompact;
        }

        private bool CheckActiveDirectoryAvailability()
        {
            // The licence part is the same method registered under the separate Active Directory
            // licence GUID, so both GUIDs agree on licence state.
            bool available = IsAvailable("1B31B31E-A4A0-4491-AA7D-E0F0B4425D37") && CheckActiveDirectoryLicenseAvailability();
            return available;
        }

        private bool CheckActiveDirectoryLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // Visible when the licence grants any, or when usage already exceeds the maximum.
                // Example: a licence count of 0 with usage 2 over a max of 0 still shows the
                // feature.
                available = License.iNumOfActiveDirectories != 0 || IsLicenseExceeded(LicenseItem.ActiveDirectories);
            }

            return available;
        }

        private bool CheckActivityTrailsAvailability()
        {
            // Proxy is tested for null before Proxy.Login is read. Sessions that hide entity names
            // never get activity trails, whatever the catalogue says.
            bool available = IsAvailable("74359F4C-54BE-48B4-9FDE-E0FF470126CA") && Proxy != null && Proxy.Login.IsLoggedOn && !Proxy.ObfuscateEntityNames;
            return available;
        }

        private bool CheckActivityTrailsReportAvailability()
        {
            bool available = IsAvailable("40A27E5F-C989-4476-B41C-E2403BF6514B") && CheckActivityTrailsAvailability()
                       && HasPrivilege(Privilege.ActivityTrailsReport);
            return available;
        }

        private bool CheckAlarmAvailability()
        {
            // Catalogue only; alarms carry no licence or privilege condition of their own.
            bool available = IsAvailable("4E68DE20-CB66-40f2-BD52-90DD7A011D20");
            return available;
        }

        private bool CheckAlarmMonitoringAvailability()
        {
            // HasPrivilege grants every privilege before logon, so before logon only the two
            // catalogue entries decide alarm monitoring.
            bool available = IsAvailable("FA3AC66D-8B8D-426E-8C3E-3B7E46576E48") && CheckAlarmAvailability() && HasPrivilege(Privilege.AllowAlarmManagement);
            return available;
        }

        private bool CheckAnalogMonitorAvailability()
        {
            // Starts from the catalogue and video result. The licence block below can only clear
            // it, never set it.
            bool available = IsAvailable("665D7AB3-08A5-4EC0-8EEF-E46FE927B381") && CheckOmnicastAvailability();
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // Any non-zero camera allowance of the three kinds, or any of them being exceeded,
                // is enough. This is AND-ed with the catalogue and video checks above.
                available &= License.iNumOfCameras != 0 || License.NumberOfPromotionCameras != 0 || License.CustomCameras != 0 || IsLicenseExceeded(LicenseItem.Cameras) || IsLicenseExceeded(LicenseItem.PromotionCameras) || IsLicenseExceeded(LicenseItem.CustomCameras);
            }

            return available;
        }

        private bool CheckApplianceAvailability()
        {
            // Appliance mode is read purely from the catalogue, with no licence involvement.
            return IsAvailable("10402F15-FA8C-4274-B81E-515B393A04FE");
        }

        private bool CheckApplianceInvertedAvailability()
        {
            // Inverse of the appliance check. Exactly one of these two GUIDs is true for the same
            // catalogue state, except in compact mode, where both depend on m_scOnlineFeatures.
            bool available = !IsAvailable("10402F15-FA8C-4274-B81E-515B393A04FE");
            // Example: if the catalogue marks the appliance GUID unavailable, this returns true.
            // CheckAvailability still requires this method's own GUID to pass the catalogue first.
            return available;
        }

        private bool CheckArchivingEventsAvailability()
        {
            // Archiving events need video. Both GUIDs involved are listed in m_scOnlineFeatures,
            // so compact mode does not block them.
            bool available = IsAvailable("80446DDB-1A73-4A36-B272-5B48691981D7") && CheckOmnicastAvailability();
            return available;
        }

        private bool CheckAudioAvailability()
        {
            // Catalogue only. Audio licensing is checked only in the camera-audio path.
            bool available = IsAvailable("271DCE2F-C99D-46ac-9B98-B9BA99EEE13D");
            return available;
        }

        private bool CheckAudioCameraAvailability()
        {
            // Needs audio, video and the camera-audio licence bit together.
            bool available = CheckAudioAvailability() && CheckOmnicastAvailability() && CheckAudioCameraLicenseAvailability();
            return available;
        }

        private bool CheckAudioCameraLicenseAvailability()
        {
            // Before logon or without a licence, the CameraAudio bit is not consulted and camera
            // audio counts as licensed.
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                available = License.CameraAudio;
            }

            return available;
        }

        private bool CheckAuditTrailsAvailability()
        {
            bool available = IsAvailable("2A819EB9-AF71-4232-8F36-0CB2964CBD79") && Proxy?.IsLoggedOn == true && !Proxy.ObfuscateEntityNames;
            return available;
        }

        private bool CheckAuditTrailsReportAvailability()
        {
            bool available = IsAvailable("791FBB16-F4AD-45B5-9E8B-9B896B001B42") && CheckAuditTrailsAvailability()
                       && HasPrivilege(Privilege.AuditTrailsReport);
            return available;
        }

        private bool CheckAutoVuInventoryAvailability()
        {
            // Needs the AutoVu check, CheckMlpiAvailability (catalogue plus parking facility
            // support) and the reconcile privilege, evaluated left to right with short-circuiting.
            bool available = IsAvailable("B2DBA9FA-DFD5-46B6-879C-F8B81ECDFF35") && CheckAutoVuAvailability() && CheckMlpiAvailability()
                       && HasPrivilege(Privilege.ReconcileInventories);
            return available;
        }

        private bool CheckAutoVuLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // AutoVuFeaturesEnabled also appears in the mapping, city, university, parking
                // facility and parking zone support checks. Turning it off therefore hides most of
                // the AutoVu features, not only this one.
                available = License.AutoVuFeaturesEnabled;
            }

            return available;
        }

        private bool CheckAutoVuMappingAvailability()
        {
            // Mapping support is checked only after the AutoVu catalogue and licence checks pass.
            return CheckAutoVuAvailability() && IsAutoVuMappingSupported();
        }

        private bool CheckAutoVuAvailability()
        {
            bool available = IsAvailable("64436af5-fefd-42f4-a618-9d6c8c564d99");
            // The licence result is AND-ed after the catalogue, so both must hold after logon.
            // Before logon, only the catalogue matters.
            available &= CheckAutoVuLicenseAvailability();
            return available;
        }

        private bool CheckBadgeLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // The fBadge bit alone decides after logon; the badge feature check adds Synergis
                // availability on top of it.
                available = License.fBadge;
            }

            return available;
        }

        private bool CheckBadgeAvailability()
        {
            // Unlike CheckBadgeLicenseAvailability, this also requires Synergis availability.
            bool available = CheckSynergisAvailability();
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // The short-circuit skips fBadge when Synergis is already unavailable. Either way,
                // both must be true after logon.
                available = available && License.fBadge;
            }

            return available;
        }

        private bool CheckCameraBlockingAvailability()
        {
            // Requires a licence. With no licence loaded, this returns false even before logon.
            bool available = IsAvailable("B9D54698-EF67-42E4-BBAB-16A4409DE9E4") && CheckOmnicastAvailability()
                       && HasPrivilege(Privilege.BlockUnblockVideo) && License != null && License.CameraBlocking;
            return available;
        }

        private bool CheckCardRequestAvailability()
        {
            // Catalogue, then CredentialManagement privilege, then Synergis; the first false ends
            // evaluation.
            bool available = IsAvailable("b0587a28-8377-42c8-ace5-a6a115f55a10") && HasPrivilege(Privilege.CredentialManagement)
                       && CheckSynergisAvailability();
            return available;
        }

        /// <summary>
        /// Before logon, or without a licence, charts are shown and the privilege is not checked.
        /// </summary>
        private bool CheckChartsAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                available = License.Charts;
                // &= evaluates HasPrivilege even when the Charts bit is already false. The result
                // is the same, and only the extra privilege lookup is spent.
                available &= HasPrivilege(Privilege.ViewCharts);
            }

            return available;
        }

        private bool CheckConfigToolAvailability()
        {
            // SaaS application types never get this tool, whatever the catalogue says.
            if (IsSaasApplication())
            {
                return false;
            }

            // Reached only for non-SaaS application types, so SaaS sessions never read this
            // catalogue entry.
            bool available = IsAvailable("EEC4CA5A-F324-4A4A-B817-7DACD8D8815E");
            // Only Security Desk sessions need the RunConfigTool privilege. Other application
            // types skip that check.
            if (Proxy.IsLoggedOn && Workspace.ApplicationType == ApplicationType.SecurityDesk)
            {
                // Outside ApplicationType.SecurityDesk sessions, or before logon, the result is
                // the catalogue entry alone.
                available &= HasPrivilege(Privilege.RunConfigTool);
            }

            return available;
        }

        private bool CheckCustomFieldAvailability()
        {
            // Custom fields need both the catalogue entry and licence support from
            // IsCustomFieldSupported.
            bool available = IsAvailable("C0F5215E-BDA4-4B05-B165-9BE00E564670") && IsCustomFieldSupported();
            return available;
        }

        private bool CheckEntityMonitoringAvailability()
        {
            // Catalogue only; entity monitoring has no licence or privilege gate here.
            bool available = IsAvailable("F581336A-885A-4D51-9490-203454B131A1");
            return available;
        }

        private bool CheckEntitySynchronizersLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // Example: EntitySyncronizers of 0 with usage 1 over a max of 0 is still available
                // through the exceeded test. Usage 0 with a max of 0 is not.
                available = License.EntitySyncronizers != 0 || IsLicenseExceeded(LicenseItem.EntitySynchronizers);
            }

            return available;
        }

        private bool CheckEntitySynchronizerFeatureAvailability()
        {
            // Uses only the catalogue and Synergis. The synchronizer licence count is checked
            // under the separately registered licence GUID, not here.
            bool available = IsAvailable("6968CAA7-8308-4756-BC0F-194DC50A32E9") && CheckSynergisAvailability();
            return available;
        }

        /// <summary>
        /// Off unless logged on and the extended query category exists with its flag set.
        /// </summary>
        public bool CheckExtendedHardwareSearchQueryAvailability()
        {
            var available = false;
            if (Proxy?.IsLoggedOn == true)
            {
                // GetCategory may return null, and in that case the query stays off.
                var flagCategory = Proxy.FeatureFlagManager.GetCategory<ExtendedQueryFlags>();
                if (flagCategory != null)
                {
                    available = flagCategory.HardwareInventoryExtendedQueryEnabled;
                }
            }
            return available;
        }

        private bool CheckHardwareAccelerationAvailability()
        {
            // Not logged on means available. Once logged on, it needs the catalogue entry, video,
            // and a loaded licence with hardware acceleration.
            bool available = Proxy.IsLoggedOn == false || (IsAvailable("9686AEC1-1E7E-4C34-B4F0-498C96E35FFB") && CheckOmnicastAvailability() && License != null && License.HardwareAcceleration);
            return available;
        }

        private bool CheckHardwareInventoryReportAvailability()
        {
            // Catalogue and privilege are computed first. The product test below can only force
            // the result to false, never raise it.
            bool available = IsAvailable("80E2C178-C0BA-4247-8720-44A0AC16A2FD")
                       && HasPrivilege(Privilege.UnitsConfigurationReport);
            // The report stays hidden unless at least one of access control, AutoVu, video or
            // intrusion detection is available.
            if (!CheckSynergisAvailability() && !CheckAutoVuAvailability() && !CheckOmnicastAvailability() && !CheckIntrusionDetectionAvailability())
            {
                // Example: catalogue and privilege true, but none of the four product checks true,
                // gives false. Any single product being available keeps the earlier result.
                available = false;
            }

            return available;
        }

        private bool CheckHealthEventReportAvailability()
        {
            // Needs the HealthReport privilege and health monitoring availability, in addition to
            // its own catalogue entry.
            bool available = IsAvailable("418C7100-EAC6-453A-B817-BF905667F8CA")
                       && HasPrivilege(Privilege.HealthReport) && CheckHealthMonitoringAvailability();
            return available;
        }

        private bool CheckHealthMonitoringAvailability()
        {
            // Catalogue only. Both health reports build on this result.
            bool available = IsAvailable("4F06BDC4-160F-453b-AAED-195156E2A85E");
            return available;
        }

        private bool CheckHealthStatisticsReportAvailability()
        {
            // Shares the HealthReport privilege with the health event report, so granting or
            // revoking that privilege affects both.
            bool available = IsAvailable("04D4AFC1-A417-4AB2-8307-1A572AB16E78")
                       && HasPrivilege(Privilege.HealthReport) && CheckHealthMonitoringAvailability();
            return available;
        }

        private bool CheckHotActionAvailability()
        {
            // Catalogue only.
            bool available = IsAvailable("5fb2e086-6149-4f03-ae3c-9ec3b4f72978");
            return available;
        }

        private bool CheckHotlistAndPermitEditorAvailability()
        {
            // Needs AutoVu (catalogue plus licence), the hotlist catalogue entry and the editor
            // privilege.
            bool available = IsAvailable("D77258AC-2743-4C11-A56D-F03CEC688A3A") && CheckAutoVuAvailability() && CheckHotListAvailability()
                       && HasPrivilege(Privilege.HotlistAndPermitEditor);
            return available;
        }

        private bool CheckHotListAvailability()
        {
            // Catalogue only. The hotlist and permit editor calls this as one of its conditions.
            bool available = IsAvailable("f6b0aa00-6183-4005-851d-a33a397168d5");
            return available;
        }

        private bool CheckImportToolAvailability()
        {
            // Needs a logged-on session and a licence. Without them this is false, unlike the
            // optimistic licence checks.
            return Proxy?.IsLoggedOn == true && License != null && (License.fCSVImport && CheckSynergisAvailability()
                                                                 && IsAvailable("17D35945-6AD7-48B1-9F35-FDC7918773FF"));
        }

        private bool CheckIncidentConfigurationAvailability()
        {
            // CheckMissionControlIncidentsAvailability (catalogue plus incident manager licence
            // count) runs first, then this task's catalogue entry, then its privilege.
            bool available = CheckMissionControlIncidentsAvailability() && IsAvailable("3CDE08A0-4442-4B31-BD4E-6BA97A10064C") && HasPrivilege(Privilege.IncidentConfigurationTask);
            return available;
        }

        private bool CheckIncidentMonitoringAvailability()
        {
            // Same three-part pattern as incident configuration, with the monitoring task
            // privilege.
            bool available = CheckMissionControlIncidentsAvailability() && IsAvailable("2832A7AE-25F0-418C-9795-A7F5EF336833") && HasPrivilege(Privilege.IncidentMonitoringTask);
            return available;
        }

        private bool CheckIncidentReportAvailability()
        {
            // Needs both the incidents GUID and the report's own GUID in the catalogue.
            bool available = IsAvailable("B4011CF8-00BA-4B93-90F6-C6EE4026EB03") && IsAvailable("9416A81E-57BD-443E-A45E-445626A448A9") && HasPrivilege(Privilege.IncidentsReport);
            return available;
        }

        private bool CheckIncidentReportMCAvailability()
        {
            // Same pattern, with the IncidentReportMC privilege.
            bool available = CheckMissionControlIncidentsAvailability() && IsAvailable("DDF556C1-8F8B-4270-98A5-53184535394B") && HasPrivilege(Privilege.IncidentReportMC);
            return available;
        }

        private bool CheckIncidentBaseReportMCAvailability()
        {
            // Same pattern, with the IncidentBaseReportMC privilege.
            bool available = CheckMissionControlIncidentsAvailability() && IsAvailable("E0DE2CE8-8489-453A-B274-3F700FF15928") && HasPrivilege(Privilege.IncidentBaseReportMC);
            return available;
        }

        private bool CheckIncidentProfilesReportMCAvailability()
        {
            // Same pattern, with the IncidentProfilesReportMC privilege.
            bool available = CheckMissionControlIncidentsAvailability() && IsAvailable("884A2A13-FAA1-4412-9EDE-55A7081E795C") && HasPrivilege(Privilege.IncidentProfilesReportMC);
            return available;
        }

        private bool CheckIncidentsAvailability()
        {
            // Always false when IsSecurityCenterCompact is set, even for a GUID listed in
            // m_scOnlineFeatures.
            bool available = IsAvailable("B4011CF8-00BA-4B93-90F6-C6EE4026EB03") && !FeatureAvailabilityManager.IsSecurityCenterCompact;
            return available;
        }

        private bool CheckIntrusionDetectionAvailability()
        {
            // Combines the catalogue with the intrusion unit count check that is registered under
            // its own licence GUID.
            bool available = IsAvailable("9fa21823-d7a7-4926-960c-1e43dce203cb") && CheckIntrusionDetectionLicenseAvailability();
            return available;
        }

        private bool CheckIntrusionDetectionLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // Example: iNumOfIntrusionUnits of 0 with usage 2 over a max of 1 is available
                // through the exceeded test. With usage equal to the max, it is not.
                available = License.iNumOfIntrusionUnits != 0 || IsLicenseExceeded(LicenseItem.IntrusionUnits);
            }

            return available;
        }

        private bool CheckIntrusionDetectionManagementAvailability()
        {
            // Unlike CheckIntrusionDetectionAvailability, this uses the IntrusionDetectionEnabled
            // bit rather than the unit count.
            bool available = IsAvailable("9fa21823-d7a7-4926-960c-1e43dce203cb");
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // &= can only narrow the catalogue result; a false catalogue entry stays false
                // whatever the licence bit says.
                available &= License.IntrusionDetectionEnabled;
            }

            return available;
        }

        private bool CheckLogicalViewAvailability()
        {
            // Catalogue plus the LogicalViewTask privilege. The privilege is granted automatically
            // before logon.
            bool available = IsAvailable("9614DECE-C7A3-4940-A799-18EE6D7D9593") && HasPrivilege(Privilege.LogicalViewTask);
            return available;
        }

        private bool CheckLabsLantedorUpdateAvailability()
        {
            // False while disconnected. Otherwise it follows the diagnostic option only.
            if (Workspace == null || !Workspace.IsConnected)
            {
                // This method is reached only through CheckAvailability, which has already ruled
                // out a null Workspace, so in practice IsConnected decides this test.
                return false;
            }

            bool displayLabsLantedorUpdate = false;
            // A null Diagnostic section leaves the feature off without reading the option.
            Lantedor.Workspace.Options.IOptionsExtension diagnosticOptions = Workspace.Options["Diagnostic"];
            if (diagnosticOptions != null)
            {
                // The option value is cast straight to bool.
                displayLabsLantedorUpdate = (bool)diagnosticOptions["ShowLantedorUpdate"];
            }

            return displayLabsLantedorUpdate;
        }

        private bool CheckMissionControlIncidentsAvailability()
        {
            // Both incident monitoring and configuration tasks depend on this result through their
            // first condition.
            bool available = IsAvailable("1C28DE04-AB8C-4C10-814D-CDA5F2D10345") && CheckMissionControlIncidentsLicenseAvailability();
            return available;
        }

        private bool CheckMissionControlIncidentsLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // Example: NumberOfIncidentManagers of 0 with usage 3 over a max of 2 stays
                // available. With usage 0 over a max of 0, it is hidden.
                available = License.NumberOfIncidentManagers != 0 || IsLicenseExceeded(LicenseItem.NumberOfIncidentManagers);
            }

            return available;
        }

        private bool CheckMacroAvailability()
        {
            // Catalogue plus the fMacro licence bit, which is checked only after logon.
            bool available = IsAvailable("AFF08AA3-37F8-45f8-B674-A492C6E05C7B") && CheckMacroLicenseAvailability();
            return available;
        }

        private bool CheckMacroLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                available = License.fMacro;
            }

            return available;
        }

        private bool CheckMapArcGISLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // ArcGIS has its own licence bit; no other map tier implies it.
                available = License.PlanManagerArcGIS;
            }

            return available;
        }

        private bool CheckMapAdvancedLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // The PlanManagerGIS bit read here also satisfies the basic and standard map
                // tiers.
                available = License.PlanManagerGIS;
            }

            return available;
        }

        private bool CheckMapBasicLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // Any of the three map tiers grants the basic level.
                available = License.PlanManagerBasic || License.PlanManagerAdvancedMap || License.PlanManagerGIS;
            }

            return available;
        }

        private bool CheckMapDesignerAvailability()
        {
            bool available = true;
            // Starts from true, so the result is just the AND of the catalogue entry, the
            // privilege and the basic map licence.
            available &= IsAvailable("{4837475C-8386-4513-B288-D679D85B65DD}") && HasPrivilege(Privilege.MapDesignerTask) && CheckMapBasicLicenseAvailability();
            return available;
        }

        private bool CheckMapMonitoringAvailability()
        {
            bool available = true;
            // Same pattern as the map designer: catalogue, the monitoring task privilege, and the
            // basic map licence.
            available &= IsAvailable("{D37690E8-3F26-4F9F-80CA-5C1528FE46EA}") && HasPrivilege(Privilege.MapMonitoringTask) && CheckMapBasicLicenseAvailability();
            return available;
        }

        private bool CheckMapStandardLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // The standard level needs the advanced or GIS tier. The basic tier alone does not
                // count.
                available = License.PlanManagerAdvancedMap || License.PlanManagerGIS;
            }

            return available;
        }

        private bool CheckMlpiAvailability()
        {
            // Needs the catalogue entry and parking facility support from the licence.
            bool available = IsAvailable("6b6b5c14-2bb9-4c60-b6f7-0f99d3e42e2c") && IsParkingFacilitiesSupported();
            return available;
        }

        private bool CheckMobileAvailability()
        {
            // Catalogue plus the MobileServerFeaturesEnabled bit after logon.
            bool available = IsAvailable("{70D1C2F8-A54E-4F9D-98BC-5CC7FA95B654}") && CheckMobileLicenseAvailability();

            return available;
        }

        private bool CheckMobileLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                available = License.MobileServerFeaturesEnabled;
            }

            return available;
        }

        private bool CheckMonitoringAvailability()
        {
            // Listed in m_scOnlineFeatures. Outside compact mode, the catalogue and the
            // Surveillance privilege decide.
            bool available = IsAvailable("510597E5-1F0F-4A54-BD66-42FF3A854C18") && HasPrivilege(Privilege.Surveillance);
            return available;
        }

        private bool CheckNetworkAvailability()
        {
            // Both GUIDs must be in the catalogue.
            bool available = IsAvailable("D491F8DE-4C00-4e68-A7D3-C7DC686AF9EB") && IsAvailable("923DE1DD-E5EF-4396-9F03-9B7E7ED55352");
            return available;
        }

        private bool CheckOmnicastLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // Video licence bit. Every caller of CheckOmnicastAvailability inherits it after
                // logon.
                available = License.OmnicastFeaturesEnabled;
            }

            return available;
        }

        private bool CheckOutputBehaviorAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // Example: iNumOfOutputs of 0 with usage 1 over a max of 0 keeps output behaviours
                // available. Usage 0 with a max of 0 hides them.
                available = License.iNumOfOutputs != 0 || IsLicenseExceeded(LicenseItem.Output);
            }

            return available;
        }

        private bool CheckOmnicastAvailability()
        {
            bool available = IsAvailable("5fda8299-48d2-413b-98da-f93c07964ddb");
            // Before logon, the licence part is true, so only the catalogue entry decides video
            // availability for all its callers.
            available &= CheckOmnicastLicenseAvailability();
            return available;
        }

        private bool CheckOvertimeParkingLotAvailability()
        {
            // Mapping support is required, plus city or university enforcement support.
            bool available = IsAvailable("17ACC525-003F-4804-BCD5-A05216FB9FE5") && IsAutoVuMappingSupported()
                              && (IsPatrollerCitySupported() || IsPatrollerUniversitySupported());
            return available;
        }

        private bool CheckOvertimeAvailability()
        {
            // Either parking enforcement type is enough. Unlike the parking lot variant, no
            // mapping support is required.
            bool available = IsAvailable("499af6f0-975e-44c5-bf0b-4db27227b1bd") && (IsPatrollerCitySupported() || IsPatrollerUniversitySupported());
            return available;
        }

        private bool CheckPartitionAvailability()
        {
            // Catalogue only.
            bool available = IsAvailable("9260e773-4d06-4778-99e6-a638b2e4e6e1");
            return available;
        }

        private bool CheckParkingManagementAvailability()
        {
            // Needs the catalogue entry and a parking zone allowance, or an exceeded count, from
            // IsParkingManagementSupported.
            bool available = IsAvailable("105E19B3-5BC4-4DBA-8AC2-1700367662EC") && IsParkingManagementSupported();
            return available;
        }

        private bool CheckPlateFinderAvailability()
        {
            // Does not read the catalogue itself, so the gate in CheckAvailability is the only
            // catalogue condition for this GUID.
            bool available = CheckPlateFinderLicenseAvailability();
            return available;
        }

        private bool CheckPlateFinderLicenseAvailability()
        {
            // Defaults to false. Before logon, or without a licence, Plate Finder is hidden.
            bool available = false;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // The PlateFinder bit is the only licence condition.
                available = License.PlateFinder;
            }

            return available;
        }

        private bool CheckPatrollerAvailability()
        {
            // Needs the AutoVu check and at least one patroller allowance from
            // IsPatrollerSupported.
            bool available = CheckAutoVuAvailability() && IsPatrollerSupported();
            return available;
        }

        private bool CheckPermitRestrictionAvailability()
        {
            // Permit restrictions need university enforcement specifically; city enforcement does
            // not count here.
            bool available = IsAvailable("640DDBAE-2E74-11E2-AF9E-7C096188709B") && IsPatrollerUniversitySupported();
            return available;
        }

        private bool CheckDuplicateReadsReportAvailability()
        {
            // The flag is looked up only after the catalogue allows this report, so a catalogue
            // miss never reaches the flag manager.
            if (IsAvailable("2F13B9CE-98DE-4C37-B567-D96D47D7120E"))
            {
                // The full dotted key is passed as is to the proxy's flag manager.
                var duplicateReadsEnabled = GetFeatureFlag("Lantedor.LicensePlateManagement.Common.FeatureFlags.LicensePlateManagementFeatureFlags.DuplicateReads.IsDuplicateReadsEnabled");

                // A missing flag or a null value hides the report.
                return duplicateReadsEnabled?.Value ?? false;
            }

            return false;
        }

        private bool CheckPermitAvailability()
        {
            // Any one of city enforcement, university enforcement or parking management is enough.
            bool available = IsAvailable("e3620f7e-7391-452b-a4b0-35fdbb316135") && (IsPatrollerCitySupported() || IsPatrollerUniversitySupported() || IsParkingManagementSupported());
            return available;
        }

        private bool CheckPluginAvailability()
        {
            // Catalogue only.
            bool available = IsAvailable("530F4C04-DF40-45E1-914B-0ECC5EEC2D9F");
            return available;
        }

        private bool CheckReadersLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // Example: iNumOfReaders of 0 with usage 4 over a max of 2 is kept available.
                // Without the exceeded usage, a zero count hides it.
                available = License.iNumOfReaders != 0 || IsLicenseExceeded(LicenseItem.Reader);
            }

            // Synergis availability is always required, even before logon.
            available &= CheckSynergisAvailability();
            return available;
        }

        private bool CheckRemoteSecurityDeskAvailability()
        {
            // Catalogue plus the RemoteSecurityDesk licence bit, which is checked only after
            // logon.
            bool available = IsAvailable("481a58db-9b90-48d6-85a2-a03134165a8b") && CheckRemoteSecurityDeskLicenseAvailability();
            return available;
        }

        private bool CheckRemoteSecurityDeskLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                available = License.RemoteSecurityDesk;
            }

            return available;
        }

        private bool CheckRemotingAvailability()
        {
            // Remoting depends on the remote desk check, so it also carries that check's catalogue
            // entry and licence condition.
            bool available = IsAvailable("465CF89C-A35F-4551-BD94-D5718EFCAD68") && CheckRemoteSecurityDeskAvailability();
            return available;
        }

        private bool CheckSavedTasksAvailability()
        {
            // Catalogue only.
            bool available = IsAvailable("D39E8EC3-644A-4f70-B94B-F39C7F15F4D5");
            return available;
        }

        /// <summary>
        /// SaaS application types never get Security Desk.
        /// </summary>
        private bool CheckSecurityDeskAvailability()
        {
            if (IsSaasApplication())
            {
                return false;
            }

            // For non-SaaS types, only the catalogue decides. This GUID is listed in
            // m_scOnlineFeatures, so compact mode does not block it.
            bool available = IsAvailable("16da536e-c856-4d0d-ab27-d0130eafbe1d");
            return available;
        }

        private bool CheckSynergisLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // Synergis licence bit. Every evaluator that calls CheckSynergisAvailability
                // inherits it after logon.
                available = License.SynergisFeaturesEnabled;
            }

            return available;
        }

        private bool CheckSynergisAvailability()
        {
            bool available = IsAvailable("3b68e4de-4e4e-406f-9212-41f340717a6a");
            // In compact mode, the catalogue half is already false because this GUID is not listed
            // in m_scOnlineFeatures, so every evaluator that requires CheckSynergisAvailability is
            // off in that mode.
            available &= CheckSynergisLicenseAvailability();
            return available;
        }

        private bool CheckSynergisIXAvailability()
        {
            // Defaults to false, and needs Synergis availability plus the IX licence bit.
            bool available = false;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // Synergis is checked inside the logon block, so before logon the catalogue is
                // never consulted and the result stays false.
                available = CheckSynergisAvailability() && License.fSynergisIX;
            }

            return available;
        }

        private bool CheckSystemConfigAvailability()
        {
            // Catalogue plus the SystemTask privilege.
            bool available = IsAvailable("9C20493C-96FE-41AF-BE80-56E8C75636A0") && HasPrivilege(Privilege.SystemTask);
            return available;
        }

        private bool CheckSystemStatusAvailability()
        {
            // Catalogue plus the SystemStatusTask privilege.
            bool available = IsAvailable("EF6B5F80-C7A6-47F5-9249-B3DECBBA17F3") && HasPrivilege(Privilege.SystemStatusTask);
            return available;
        }

        private bool CheckTargetPosReportAvailability()
        {
            // Needs the catalogue entry, cash register support from the licence, and the
            // PointOfSaleReport privilege.
            bool available = IsAvailable("DBC4FC21-9BC5-4A88-8BE8-26818DCB5C62") && IsCashRegisterSupported()
                       && HasPrivilege(Privilege.PointOfSaleReport);
            return available;
        }

        private bool CheckThreatLevelAvailability()
        {
            // Catalogue plus the ThreatLevel licence bit after logon.
            bool available = IsAvailable("6F1C614F-EB16-4198-81DC-05131C55AD2C") && CheckThreatLevelLicenseAvailability();
            return available;
        }

        private bool CheckThreatLevelLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                available = License.ThreatLevel;
            }

            return available;
        }

        private bool CheckTimeZoneAvailability()
        {
            // Catalogue only.
            bool available = IsAvailable("91fe9857-b3de-478e-b6ba-ff534ff5af86");
            return available;
        }

        private bool CheckUnitEnrollmentAvailability()
        {
            bool available = IsAvailable("2F402417-882B-4BB7-BCD1-D574F179C062") && HasPrivilege(Privilege.UnitDiscoveryTool);

            // Reads Proxy.ApplicationType here, where the config tool check reads
            // Workspace.ApplicationType. In Security Desk it also needs the enrollment setting, or
            // IsSecurityCenterCompact.
            if (available && Proxy.ApplicationType == ApplicationType.SecurityDesk)
            {
                // Example: in an ApplicationType.SecurityDesk session, with the enrollment setting
                // off and compact mode off, the result is false even when the catalogue and the
                // privilege both pass.
                available = UnitEnrollmentConfiguration.Default.IsEnabledInSecurityDesk || FeatureAvailabilityManager.IsSecurityCenterCompact;
            }

            return available;
        }

        private bool CheckVideoAnalyticsAvailability()
        {
            // Catalogue plus video availability.
            bool available = IsAvailable("8F3D8354-C176-4E10-95CC-6A473C860875") && CheckOmnicastAvailability();
            return available;
        }

        private bool CheckVideoConvertExportedFilesAvailability()
        {
            // Catalogue plus the ConvertExportedFiles privilege.
            bool available = IsAvailable("C8A59B58-B5B0-4BE0-8A68-90A4B856A6B5") && HasPrivilege(Privilege.ConvertExportedFiles);
            return available;
        }

        private bool CheckVisitorManagementAvailability()
        {
            // Requires both visitor privileges together with Synergis and visitor availability.
            bool available = IsAvailable("BB21EDC0-271B-4424-B4AF-06774308049D") && CheckSynergisAvailability()
                             && CheckVisitorsAvailability() && HasPrivilege(Privilege.AllowVisitorManagement) && HasPrivilege(Privilege.ViewVisitors);
            return available;
        }

        private bool CheckVisitorsLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // The same fVisitors bit is required after logon by CheckVisitorsAvailability and,
                // through it, by visitor management.
                available = License.fVisitors;
            }

            return available;
        }

        private bool CheckVisitorsAvailability()
        {
            // Needs a logged-on session and a licence. Without them this is false.
            return Proxy?.IsLoggedOn == true && License != null && (IsAvailable("F0480462-076C-4C68-82FC-238DA393E868")
                                                                 && CheckSynergisAvailability() && License.fVisitors);
        }

        private bool CheckVisualTrackingAvailability()
        {
            // Catalogue plus video availability.
            bool available = IsAvailable("DEFC8BDC-8B49-42A8-B4ED-02C2C857F3C3") && CheckOmnicastAvailability();
            return available;
        }

        private bool CheckZoneManagerAvailability()
        {
            // Catalogue only.
            bool available = IsAvailable("1E2C278E-CFD0-4984-AA42-B4F3691D01C5");
            return available;
        }

        private bool CheckBlockVideoAvailability()
        {
            // Catalogue plus video availability.
            bool available = IsAvailable("38454E56-D473-411E-A2D8-4DF95D8CFC83") && CheckOmnicastAvailability();
            return available;
        }

        private bool CheckProtectVideoAvailability()
        {
            // Catalogue plus video availability.
            bool available = IsAvailable("C6A1996D-8F72-4283-A912-C1EA301E88D7") && CheckOmnicastAvailability();
            return available;
        }

        private bool CheckAudioAnalyticsAvailability()
        {
            // Catalogue plus video availability.
            return IsAvailable("580A1918-559D-4BC6-A800-3F0766F88542") && CheckOmnicastAvailability();
        }

        private bool CheckTemporaryCardholderAccessAvailability()
        {
            // Catalogue only.
            return IsAvailable("335094A7-7F14-464F-9216-64A20E434042");
        }

        private bool CheckDESFireXMLToolAvailability()
        {
            // Needs a logged-on session and a licence. Without them this is false, while
            // CheckDESFireXMLLicenseAvailability returns true.
            return Proxy?.IsLoggedOn == true && License != null && (IsAvailable("D3F383DD-50D9-4925-AF04-8B6863AE3695") && CheckSynergisAvailability() && License.DesfireConfiguration);
        }

        private bool CheckDESFireXMLLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // The DesfireConfiguration bit is also required by the DESFire XML tool check,
                // which additionally needs logon, the catalogue and Synergis.
                available = License.DesfireConfiguration;
            }

            return available;
        }

        private bool CheckUnitAssistantAvailability()
        {
            // Needs the video GUID in the catalogue as well as its own.
            return IsAvailable("5fda8299-48d2-413b-98da-f93c07964ddb") && IsAvailable("432E2E7E-1501-4267-B2D4-D3D066D30EEE");
        }

        private bool CheckRenewExpiringCertificatesAvailability()
        {
            // The full dotted key is passed unchanged to GetFeatureFlag.
            var certificateManagementFeatureFlag = GetFeatureFlag("Lantedor.VideoSurveillance.Common.IntegrationFeatureFlags.CertificateManagement");
            // Only an explicit false blocks. A missing flag or a null value falls through to the
            // privilege checks.
            if (certificateManagementFeatureFlag?.Value == false)
            {
                return false;
            }

            //Does the user have priviliges to update a certificate
            bool isAllowedToLoadCertificateSettingPage = HasPrivilege(Privilege.CertificateManagementSettings);
            // HasPrivilege grants both privileges before logon, so before logon only an explicit
            // false on the first flag can hide this feature.
            bool isAllowedToUpdateVideoUnitCertificate = HasPrivilege(Privilege.UpdateVideoUnitCertificate);

            var accessControlUnitFeatureFlag = GetFeatureFlag("Lantedor.AccessControl.Common.AccessControlFeatureFlags.UnitAssistant.CertificateManagement");
            // A missing flag or a null value acts like true. Only an explicit false keeps the
            // access-control certificate privilege from standing in for the video one.
            if (accessControlUnitFeatureFlag?.Value == null || accessControlUnitFeatureFlag.Value == true)
            {
                // Example: video unit privilege false, access-control unit privilege true, and the
                // flag missing gives true here. With the flag explicitly false, it stays false.
                isAllowedToUpdateVideoUnitCertificate |= HasPrivilege(Privilege.UpdateAccessControlUnitCertificate);
            }

            // Needs the settings-page privilege, plus at least one of the unit-certificate
            // privileges that were allowed to count.
            return isAllowedToLoadCertificateSettingPage && isAllowedToUpdateVideoUnitCertificate;
        }

        private bool CheckDashboardAvailability()
        {
            bool available = true;

            if (Proxy?.IsLoggedOn == true && License != null)
            {
                available = License.Dashboards;
                // &= evaluates HasPrivilege even when the Dashboards bit is false. The outcome is
                // the same, because both must be true.
                available &= HasPrivilege(Privilege.ViewDashboards);
            }

            return available;
        }

        private bool CheckUseEnhancedCardholderManagementPluginAvailability()
        {
            // Starts false, so before logon or without a licence the enhanced cardholder plugin is
            // off.
            bool available = false;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // A missing licence object or entry counts as disabled, and so does being logged
                // off.
                available = License.ActualLicenseObject?.GetEntry<CustomLicenseEntry>(LicenseItem.UseEnhancedCardholderManagementPlugin)?.IsEnabled ?? false;
            }

            return available;
        }

        private bool CheckPersonalIdentityVerificationAvailability()
        {
            // Starts false; the licence entry alone decides once a session and a licence exist.
            bool available = false;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // A missing licence object or entry counts as disabled, and so does being logged
                // off.
                available = License.ActualLicenseObject?.GetEntry<CustomLicenseEntry>(LicenseItem.PersonalIdentityVerification)?.IsEnabled ?? false;
            }

            return available;
        }

        private bool CheckRemoveNeverExpireFromCardholdersAndCredentialsAvailability()
        {
            // Starts false, so before logon or without a licence the setting is treated as off.
            bool available = false;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // The entity is fetched fresh here rather than taken from the cached
                // SystemConfiguration.
                var sc = Proxy.EntityManager.GetEntity<IBOSystemConfiguration>(Common.Guids.SystemConfiguration);
                var advSettings = sc.GetSystemConfigElement(SystemConfigurationType.AdvancedSecuritySettings);
                if (advSettings != null)
                {
                    // The advanced settings element is deserialized on every call; this method
                    // keeps no cached result.
                    var settingList = AdvancedSettings.Deserialize(advSettings).Settings;
                    // Names are matched exactly and case-sensitively, without culture rules. The
                    // first match wins.
                    var removeNeverExpireSetting = settingList.FirstOrDefault(x =>
                    x.Name?.Equals(AdvancedSetting.RemoveNeverExpireFromCardholdersAndCredentials, StringComparison.InvariantCulture) == true);

                    // bool.TryParse ignores case. A missing setting, a null value or an unparsable
                    // value leaves the result false.
                    if (bool.TryParse(removeNeverExpireSetting?.Value, out var result))
                    {
                        // Example: a setting value of "True" or "false" parses. A value such as
                        // "yes" does not, and leaves the result false.
                        available = result;
                    }
                }
            }

            return available;
        }

        private bool CheckUseNewLineAsASeparatorWhenExportingAccessToAvailability()
        {
            bool available = false;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // This reads the same entity and advanced settings element as the never-expire
                // check, but matches a different setting name.
                var sc = Proxy.EntityManager.GetEntity<IBOSystemConfiguration>(Common.Guids.SystemConfiguration);
                var advSettings = sc.GetSystemConfigElement(SystemConfigurationType.AdvancedSecuritySettings);
                if (advSettings != null)
                {
                    var settingList = AdvancedSettings.Deserialize(advSettings).Settings;
                    // Exact, case-sensitive name match. The first matching entry is the one used.
                    var UseNewLineAsASeparatorWhenExportingSetting = settingList.FirstOrDefault(x =>
                    x.Name?.Equals(AdvancedSetting.UseNewLineAsASeparatorWhenExportingAccessTo, StringComparison.InvariantCulture) == true);

                    // A missing setting, a null value or an unparsable value leaves this false.
                    if (bool.TryParse(UseNewLineAsASeparatorWhenExportingSetting?.Value, out var result))
                    {
                        // Only a value that parses as a boolean is used. For example, "TRUE" gives
                        // true and an empty string gives false.
                        available = result;
                    }
                }
            }

            return available;
        }

        private bool CheckHealthMonitoringDashboardAvailability()
        {
            // The dashboard check (Dashboards bit and ViewDashboards privilege after logon) runs
            // first, then the health monitoring setting of the current application configuration.
            if (CheckDashboardAvailability())
            {
                // A configuration that is not Security Desk's yields false, because the cast gives
                // null.
                return (ApplicationConfigurationBase.GetCurrentConfiguration() as SecurityDeskConfigBase)?.HealthMonitoringModules.EnableHealthMonitoringDashboard == true;
            }

            return false;
        }

        private bool CheckCommunicationsLicenseAvailability(LicenseItem item)
        {
            return false;
        }

        private bool CheckCommunicationsCallReportTaskAvailability()
        {
            return false;
        }

        private bool CheckCorrelationDefaultTextSearchAvailability()
        {
            var correlationFlags = RetrieveFeatureFlagCategory<CorrelationFlags>();

            // Every correlation check needs the flag category, the basic-automation GUID in the
            // catalogue, and its own flag.
            return correlationFlags != null && (IsAvailable("C02F138A-B353-4678-85FF-6F65AC2F9776") && correlationFlags.CorrelationDefaultTextSearch);
        }

        private bool CheckCorrelationMapSearchAvailability()
        {
            var correlationFlags = RetrieveFeatureFlagCategory<CorrelationFlags>();

            // Same three-part test as the text search, with the map search flag.
            return correlationFlags != null && (IsAvailable("C02F138A-B353-4678-85FF-6F65AC2F9776") && correlationFlags.CorrelationMapSearch);
        }

        private bool CheckCorrelationMapTimelineAvailability()
        {
            var correlationFlags = RetrieveFeatureFlagCategory<CorrelationFlags>();

            // Same three-part test, with the map timeline flag.
            return correlationFlags != null && (IsAvailable("C02F138A-B353-4678-85FF-6F65AC2F9776") && correlationFlags.CorrelationMapTimeline);
        }

        private bool CheckCorrelationVideoTimelineAugmentationAvailability()
        {
            var correlationFlags = RetrieveFeatureFlagCategory<CorrelationFlags>();

            // Same three-part test, with the video timeline augmentation flag.
            return correlationFlags != null && (IsAvailable("C02F138A-B353-4678-85FF-6F65AC2F9776") && correlationFlags.CorrelationVideoTimelineAugmentation);
        }

        private bool CheckCorrelationQrCodeAvailability()
        {
            var correlationFlags = RetrieveFeatureFlagCategory<CorrelationFlags>();

            // Same three-part test, with the QR code flag.
            return correlationFlags != null && (IsAvailable("C02F138A-B353-4678-85FF-6F65AC2F9776") && correlationFlags.CorrelationQrCode);
        }

        private bool CheckCorrelationReportAvailability()
        {
            var correlationFlags = RetrieveFeatureFlagCategory<CorrelationFlags>();

            // Same three-part test, with the correlation report flag.
            return correlationFlags != null && (IsAvailable("C02F138A-B353-4678-85FF-6F65AC2F9776") && correlationFlags.CorrelationReport);
        }

        private bool CheckCoincidenceReportAvailability()
        {
            var correlationFlags = RetrieveFeatureFlagCategory<CorrelationFlags>();

            // Same three-part test, with the coincidence report flag.
            return correlationFlags != null && (IsAvailable("C02F138A-B353-4678-85FF-6F65AC2F9776") && correlationFlags.CoincidenceReport);
        }

        private bool CheckAutomationRulesConfiguration()
        {
            var correlationFlags = RetrieveFeatureFlagCategory<CorrelationFlags>();

            // Same three-part test, with the automation rules configuration flag.
            return correlationFlags != null && (IsAvailable("C02F138A-B353-4678-85FF-6F65AC2F9776") && correlationFlags.AutomationRulesConfiguration);
        }

        private bool CheckAggregationWidgetAvailability()
        {
            var correlationFlags = RetrieveFeatureFlagCategory<CorrelationFlags>();

            // Keyed on the advanced-automation GUID rather than the basic one.
            return correlationFlags != null && (IsAvailable("229C5C06-F247-4E69-8CDD-472B2C9CD928") && correlationFlags.CorrelationAggregationWidget);
        }

        private bool CheckIngestionAddDataAvailability()
        {
            var correlationFlags = RetrieveFeatureFlagCategory<CorrelationFlags>();

            // Keyed on the ingestion licence GUID.
            return correlationFlags != null && (IsAvailable("1585ED20-5733-4759-B4D5-8A8EFA8861B6") && correlationFlags.IngestionAddData);
        }

        /// <summary>
        /// Maps each custom-action GUID to its flag. Any other GUID, or a missing category, gives
        /// false.
        /// </summary>
        private bool CheckIngestionCustomAction(Guid customActionFeatureGuid)
        {
            var correlationFlags = RetrieveFeatureFlagCategory<CorrelationFlags>();

            if (correlationFlags != null)
            {
                if (customActionFeatureGuid == new Guid("02814BFC-0BB4-4F75-8B20-1A802B39CE3F"))
                {
                    // Each custom action also needs the ingestion licence GUID to pass the
                    // catalogue, and then its own flag.
                    return IsAvailable("1585ED20-5733-4759-B4D5-8A8EFA8861B6") && correlationFlags.IngestFileCustomAction;
                }
                else if (customActionFeatureGuid == new Guid("DA817397-C0F3-4CAF-AC8D-5CBFC5C9EEAE"))
                {
                    return IsAvailable("1585ED20-5733-4759-B4D5-8A8EFA8861B6") && correlationFlags.IngestEventCustomAction;
                }
                else if (customActionFeatureGuid == new Guid("93014755-CCC4-415F-B37D-065699BD9C61"))
                {
                    return IsAvailable("1585ED20-5733-4759-B4D5-8A8EFA8861B6") && correlationFlags.IngestRestCustomAction;
                }
            }

            // Example: the category is present but the GUID matches none of the three, so the
            // result is false. A missing category gives false before any GUID is compared.
            return false;
        }

        private bool CheckIngestionLicenseAvailability()
        {
            // The licence-based correlation and ingestion checks are false before logon, not true.
            return Proxy?.IsLoggedOn == true && License != null && License.Ingestion;
        }

        private bool CheckCorrelationLicenseAvailabilty()
        {
            // Registered for two GUIDs; both read only the BasicAutomation bit, with false before
            // logon.
            return Proxy?.IsLoggedOn == true && License != null && License.BasicAutomation;
        }

        private bool CheckAdvancedAutomationAvailabitilty()
        {
            // Reads only the AdvancedAutomation bit and, like the basic one, gives false before
            // logon.
            return Proxy?.IsLoggedOn == true && License != null && License.AdvancedAutomation;
        }

        /// <summary>
        /// Grants every privilege while there is no workspace or no logged-on proxy, so privilege
        /// checks only restrict once a session exists.
        /// </summary>
        private bool HasPrivilege(Privilege guid)
        {
            if (Workspace != null && Proxy?.IsLoggedOn == true)
            {
                // Once a session exists, the workspace privilege set decides, and no catalogue or
                // licence data is involved.
                return Workspace.Privileges.HasPrivilege(guid);
            }

            // Example: before logon, HasPrivilege(Privilege.SystemTask) returns true, so
            // CheckSystemConfigAvailability reduces to its catalogue entry.
            return true;
        }

        /// <summary>
        /// Returns null when there is no workspace or no logged-on proxy. Every caller treats a
        /// null category as "feature off".
        /// </summary>
        private T RetrieveFeatureFlagCategory<T>()
            where T : FeatureFlagCategory, new()
        {
            if (Workspace != null && Proxy?.IsLoggedOn == true)
            {
                // GetCategory may itself return null. Callers test the result for null before
                // reading any flag.
                return Proxy.FeatureFlagManager.GetCategory<T>();
            }
            else
            {
                // default for the reference type T is null, which every caller treats as "feature
                // off".
                return default;
            }
        }

        private bool IsAutoVuMappingSupported()
        {
            // Order matters: License is checked for null before its members are read. With no
            // workspace, proxy or licence, support is assumed. The licence's exceeded state is
            // checked last.
            return Workspace == null
                || Proxy == null
                || License == null
                || (License.AutoVuFeaturesEnabled && License.iAutoVuMapping != 0)
                || IsLicenseExceeded(LicenseItem.AutoVuMapping);
        }

        private bool IsCashRegisterSupported()
        {
            // Example: iNumOfCashRegisters of 0 with usage 2 over a max of 1 gives true. Usage 0
            // with a max of 0 gives false.
            return Workspace == null
                || Proxy == null
                || License == null
                || (License.iNumOfCashRegisters != 0)
                || IsLicenseExceeded(LicenseItem.CashRegisters);
        }

        private bool IsCustomFieldSupported()
        {
            // Custom fields need both the SupportsCustomFields bit and a non-zero count, or else
            // an exceeded count.
            return Workspace == null
                || Proxy == null
                || License == null
                || (License.SupportsCustomFields && License.iCustomField != 0)
                || IsLicenseExceeded(LicenseItem.CustomField);
        }

        private bool IsParkingFacilitiesSupported()
        {
            // Checks Workspace.Proxy, where the sibling helpers check Proxy.
            return Workspace == null
                || Workspace.Proxy == null
                || License == null
                || (License.AutoVuFeaturesEnabled && License.iNumAutoVuMlpiPatrollers != 0)
                || IsLicenseExceeded(LicenseItem.AutoVuMlpiPatrollerCount);
        }

        private bool IsPatrollerCitySupported()
        {
            // City enforcement needs the AutoVu bit and a non-zero city count, or an exceeded city
            // count. Without a workspace, proxy or licence, it is assumed supported.
            return Workspace == null
                || Proxy == null
                || License == null
                || (License.AutoVuFeaturesEnabled && License.iNumAutoVuCityParkingEnforcement != 0)
                || IsLicenseExceeded(LicenseItem.AutoVuCityParkingEnforcementCount);
        }

        private bool IsPatrollerUniversitySupported()
        {
            // The university variant follows the same rule as the city one, with its own count and
            // licence item.
            return Workspace == null
                || Proxy == null
                || License == null
                || (License.AutoVuFeaturesEnabled && License.iNumAutoVuUniversityParkingEnforcement != 0)
                || IsLicenseExceeded(LicenseItem.AutoVuUniversityParkingEnforcementCount);
        }

        private bool IsPatrollerSupported()
        {
            // Support is assumed without a workspace, proxy or licence. The catalogue entry is
            // consulted only once a licence exists.
            if (Workspace == null || Proxy == null)
            {
                // The patroller catalogue entry is not read on this path.
                return true;
            }

            if (License == null)
            {
                // Without a licence, support is assumed and the catalogue entry is again skipped.
                return true;
            }

            // Any one non-zero patroller allowance, or any one exceeded count, is enough, as long
            // as the catalogue allows the patroller GUID.
            return IsAvailable("CEDE2FB6-22DE-4C6B-BA46-D8CF173F1FC4") && (License.iNumAutoVuLawEnforcement != 0
                                                                       || IsLicenseExceeded(LicenseItem.AutoVuLawEnforcementCount)
                                                                       || License.iNumAutoVuCityParkingEnforcement != 0
                                                                       || IsLicenseExceeded(LicenseItem.AutoVuCityParkingEnforcementCount)
                                                                       || License.iNumAutoVuUniversityParkingEnforcement != 0
                                                                       || IsLicenseExceeded(LicenseItem.AutoVuUniversityParkingEnforcementCount)
                                                                       || License.iNumAutoVuPatrollersWithMapInfo != 0
                                                                       || IsLicenseExceeded(LicenseItem.AutoVuPatrollersWithMapInfoCount)
                                                                       || License.iNumAutoVuMlpiPatrollers != 0
                                                                       || IsLicenseExceeded(LicenseItem.AutoVuMlpiPatrollerCount)
                                                                       || License.iNumAutoVuMotoscans != 0
                                                                       || IsLicenseExceeded(LicenseItem.AutoVuMotoscanCount)
                                                                       || License.iNumAutoVuLightParkingEnforcements != 0
                                                                       || IsLicenseExceeded(LicenseItem.AutoVuParkingEnforcementLightCount));
        }

        private bool IsParkingManagementSupported()
        {
            // Parking zones need the AutoVu bit and a non-zero zone count, or an exceeded zone
            // count.
            return Workspace == null
                || Proxy == null
                || License == null
                || (License.AutoVuFeaturesEnabled && License.iNumAutoVuParkingZones != 0)
                || IsLicenseExceeded(LicenseItem.AutovuParkingZoneCount);
        }

        private bool CheckReverseTunnelAvailability()
        {
            // Catalogue plus the client tunnel licence count check registered under its own GUID.
            bool available = IsAvailable("BB7AF45D-CBF9-4725-A693-59C59235D691") && CheckReverseTunnelLicenseAvailability();
            return available;
        }

        private bool CheckReverseTunnelLicenseAvailability()
        {
            // This true is returned only when the logon block is skipped, because inside the block
            // the method returns directly.
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // Returns straight from the licence. The true default applies only before logon or
                // without a licence.
                return License.iNumReverseTunnelClient != 0 || IsLicenseExceeded(LicenseItem.ReverseTunnelClient);
            }

            return available;
        }

        private bool CheckReverseTunnelServerAvailability()
        {
            // Catalogue plus the server tunnel licence count check registered under its own GUID.
            bool available = IsAvailable("117F3E9F-C39E-42F5-99CC-DDBDC4AF7AAB") && CheckReverseTunnelServerLicenseAvailability();
            return available;
        }

        private bool CheckReverseTunnelServerLicenseAvailability()
        {
            bool available = true;
            if (Proxy?.IsLoggedOn == true && License != null)
            {
                // Same pattern as the client tunnel: a non-zero count or an exceeded count.
                return License.iNumReverseTunnelServer != 0 || IsLicenseExceeded(LicenseItem.ReverseTunnelServer);
            }

            return available;
        }

        private bool CheckWorkstationManagementAvailability()
        {
            // Starts false, so a missing access-rights flag category leaves workstation management
            // off.
            var available = false;

            var accessRightsFlagCategory = RetrieveFeatureFlagCategory<AccessRightsFlags>();

            // A missing flag category keeps the feature off.
            if (accessRightsFlagCategory != null)
            {
                // Needs both the catalogue entry and the WorkstationBasedAccessRightsEnabled flag.
                available = IsAvailable("76D96D56-E691-4484-9C03-FEBD327E2E7D")
                             && accessRightsFlagCategory.WorkstationBasedAccessRightsEnabled;
            }

            return available;
        }

        private bool CheckUnifiedRulesAvailability()
        {
            // Starts false, and stays false when the unified rules category is missing.
            var available = false;

            var unifiedRulesFlags = RetrieveFeatureFlagCategory<UnifiedRulesFlags>();

            if (unifiedRulesFlags != null)
            {
                // Catalogue entry and the UnifiedRules flag must both be true.
                available = IsAvailable("9306D5EF-4D9B-4793-AE34-14DDEE308286")
                            && unifiedRulesFlags.UnifiedRules;
            }

            return available;
        }

        private bool CheckManagedDevicesAvailability()
        {
            // RetrieveFeatureFlagCategory returns null before logon, so managed devices are off
            // until a session exists.
            var managedDevicesFlags = RetrieveFeatureFlagCategory<ManagedDevicesFlags>();

            // Needs the managed devices flag, the SaaS system licence option enabled, and a
            // non-empty SaaS web app URL in the system configuration.
            if (managedDevicesFlags != null && managedDevicesFlags.ManagedDevices)
            {
                // The two null-conditional steps make a null option or a null option value count
                // as disabled.
                if (License.GetLicenseOption(LicenseItem.SaaSSystem)?.Value?.IsEnabled == true)
                {
                    var saasConfiguration = GlobalConfigurationManager.GetConfigurationSection<SaasSection>("GeneralSettings");
                    // The SaaS config is derived from the cached SystemConfiguration. A null or
                    // empty SaasWebAppUrl keeps the feature off.
                    if (!string.IsNullOrEmpty(SecurityCenterSaasConfigHelper.GetSecurityCenterSaasConfig(SystemConfiguration).SaasWebAppUrl))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private bool CheckSaasConfigurationAvailability()
        {
            // The catalogue entry comes first, and &= then requires a SaaS application type as
            // well.
            var available = IsAvailable("6AA31FAE-5F8D-4A8B-8D28-69D6F392FC5E");
            // Both SaaS checks need a SaaS application type as well as the catalogue entry.
            available &= IsSaasApplication();
            return available;
        }

        private bool CheckSaasOperationAvailability()
        {
            // Same pattern as the SaaS configuration check, with the operation GUID.
            var available = IsAvailable("3DED8EB9-CE8E-40D7-82D8-4980EEC40286");
            available &= IsSaasApplication();
            return available;
        }

        /// <summary>
        /// A flag manager that throws InvalidOperationException is treated the same as a missing
        /// flag. Other exceptions propagate to the caller.
        /// </summary>
        private FeatureFlagData GetFeatureFlag(string flagKey)
        {
            FeatureFlagData result = null;
            // A null proxy or a proxy without a flag manager returns null without calling
            // anything.
            if (Proxy?.FeatureFlagManager != null)
            {
                try
                {
                    result = Proxy.FeatureFlagManager.GetFeatureFlagData(flagKey);
                }
                catch (InvalidOperationException)
                {
                    // Callers then see a null FeatureFlagData and apply their own default.
                    result = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Takes the GUID as a string so the many literal GUIDs above can be passed directly.
        /// </summary>
        private bool IsAvailable(string guid)
        {
            bool available = true;

            // When IsSecurityCenterCompact is set, only GUIDs in m_scOnlineFeatures pass, and the
            // catalogue is never consulted. new Guid throws FormatException on a malformed string.
            // Matching is by value, so letter case and braces in the string make no difference.
            if (FeatureAvailabilityManager.IsSecurityCenterCompact && !m_scOnlineFeatures.Contains(new Guid(guid)))
            {
                // Example: in compact mode, the video GUID 5fda8299 passes this test because it is
                // listed, while 3b68e4de, used by CheckSynergisAvailability, is rejected here.
                return false;
            }

            // A GUID the catalogue does not know counts as available, so unknown features default
            // to on rather than off.
            FeatureItem item = FeatureAvailabilityManager.Instance.GetFeature(guid);
            // Example: a catalogue item with IsAvailable false gives false. A listed GUID in
            // compact mode still needs the catalogue to allow it, or to not know it.
            if (item != null)
            {
                available = item.IsAvailable;
            }

            return available;
        }

        /// <summary>
        /// Reads Workspace, so it needs Initialize to have run.
        /// </summary>
        private bool IsSaasApplication()
        {
            // Only the two SaaS application types count.
            var applicationType = Workspace.ApplicationType;

            // Any other ApplicationType, including ApplicationType.SecurityDesk, returns false.
            return applicationType == ApplicationType.SaasConfigurationTool || applicationType == ApplicationType.SaasSecurityDesk;
        }
        #endregion
    }
}
