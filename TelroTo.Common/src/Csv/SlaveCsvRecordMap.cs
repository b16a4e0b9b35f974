/*
 * Configures how CsvHelper maps SlaveCsvRecord to CSV columns. Each mapped member gets a column
 * position from a running counter and a header taken from CommonResources. Passing true to Map
 * reuses the member's existing mapping, which lets later calls add settings such as a header or a
 * converter to a column already placed.
 */
using CsvHelper.Configuration;
using TelroTo.Common.Resources;
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
namespace TelroTo.Common.Csv
{
    public class SlaveCsvRecordMap : ClassMap<SlaveCsvRecord>
    {
        public SlaveCsvRecordMap()
        {
            // Column positions start at 1 and rise by one per Index(index++) call, so column order
            // follows the order of those calls below; inserting a mapping mid-way shifts every
            // later column.
            var index = 1;
            Map(m => m.Name, true).Index(index++).Name(CommonResources.STE_NAME_MESSAGE);
      
            Map(m => m.SecurityCenterActualVersionBuildNumber, true).Index(index++).Name(CommonResources.STE_HEADER_CSV_SECURITY_CENTER_BUILD_NUMBER);
            Map(m => m.SecurityCenterActualVersionFriendlyName, true).Index(index++).Name(CommonResources.STE_SECURITY_CENTER_VERSION);

            // This member is placed here and named in the next call; because Map reuses the
            // existing map, index advances only once for it. Worked: Name took 1 and the two
            // SecurityCenter actual-version columns took 2 and 3, so this gets 4 and the friendly
            // name below gets 5.
            Map(m => m.SecurityCenterUpdateVersionBuildNumber, true).Index(index++);
            Map(m => m.SecurityCenterUpdateVersionBuildNumber, true).Name(CommonResources.STE_HEADER_CSV_SECURITY_CENTER_UPDATE_BUILD_NUMBER);
            Map(m => m.SecurityCenterUpdateVersionFriendlyName, true).Index(index++);
            Map(m => m.SecurityCenterUpdateVersionFriendlyName, true).Name(CommonResources.STE_SECURITY_CENTER_UPDATE_VERSION);

            Map(m => m.SecurityCenterSdkActualVersionBuildNumber, true).Index(index++).Name(CommonResources.STE_HEADER_CSV_SECURITY_CENTER_SDK_BUILD_NUMBER);
            Map(m => m.SecurityCenterSdkActualVersionFriendlyName, true).Index(index++).Name(CommonResources.STE_SECURITY_CENTER_SDK_VERSION);

            Map(m => m.SecurityCenterSdkUpdateVersionBuildNumber, true).Index(index++).Name(CommonResources.STE_HEADER_CSV_SECURITY_CENTER_SDK_UPDATE_BUILD_NUMBER);
            Map(m => m.SecurityCenterSdkUpdateVersionFriendlyName, true).Index(index++).Name(CommonResources.STE_SECURITY_CENTER_SDK_UPDATE_VERSION);

            Map(m => m.SecurityCenterMobileActualVersionBuildNumber, true).Index(index++).Name(CommonResources.STE_HEADER_CSV_SECURITY_CENTER_MOBILE_BUILD_NUMBER);
            Map(m => m.SecurityCenterMobileActualVersionFriendlyName, true).Index(index++).Name(CommonResources.STE_SECURITY_CENTER_MOBILE_VERSION);

            Map(m => m.SecurityCenterMobileUpdateVersionBuildNumber, true).Index(index++).Name(CommonResources.STE_HEADER_CSV_SECURITY_CENTER_MOBILE_UPDATE_BUILD_NUMBER);
            Map(m => m.SecurityCenterMobileUpdateVersionFriendlyName, true).Index(index++).Name(CommonResources.STE_SECURITY_CENTER_MOBILE_UPDATE_VERSION);

            Map(m => m.StreamvaultControlPanelActualVersionBuildNumber, true).Index(index++).Name(CommonResources.STE_HEADER_CSV_STREAMVAULT_CONTROL_PANEL_BUILD_NUMBER);
            Map(m => m.StreamvaultControlPanelActualVersionFriendlyName, true).Index(index++).Name(CommonResources.STE_STREAMVAULT_CONTROL_PANEL_VERSION);

            Map(m => m.StreamvaultControlPanelUpdateVersionBuildNumber, true).Index(index++).Name(CommonResources.STE_HEADER_CSV_STREAMVAULT_CONTROL_PANEL_UPDATE_BUILD_NUMBER);
            Map(m => m.StreamvaultControlPanelUpdateVersionFriendlyName, true).Index(index++).Name(CommonResources.STE_STREAMVAULT_CONTROL_PANEL_UPDATE_VERSION);

            Map(m => m.SystemAvailabilityMonitorUpdate, true).Index(index++).Name(CommonResources.STE_HEADER_CSV_SYSTEM_AVAILABILITY_MONITOR_UPDATE_VERSION);
            Map(m => m.LorleTroUpdate, true).Index(index++).Name(CommonResources.STE_HEADER_CSV_LORLETRO_UPDATE_VERSION);

            Map(m => m.WindowsUpdate, true).Index(index++).Name(CommonResources.STE_LABEL_PRODUCT_NAME_MICROSOFT_WINDOWS);
            Map(m => m.IsServer, true).Index(index++).Name(CommonResources.STE_SERVER_OR_WORKSTATION);
            // Reuses the IsServer map placed just above to write the server or workstation text
            // from CommonResources in place of the boolean.
            Map(m => m.IsServer, true).ConvertUsing(slave =>
            {
                return slave.IsServer ? CommonResources.STE_SERVER_MESSAGE : CommonResources.STE_WORKSTATION_MESSAGE;
            });
            Map(m => m.InstalledFeatures, true).Index(index++).Name(CommonResources.STE_INSTALLED_FEATURES);
            Map(m => m.LastSync, true).Index(index++).Name(CommonResources.STE_LABEL_LAST_SYNC);
            // ConnectionState is the last placed column, at index 24, counting the 24
            // Index(index++) calls from 1.
            Map(m => m.ConnectionState, true).Index(index++).Name(CommonResources.STE_LABEL_CONNECTION_STATE);
        }
    }
}
