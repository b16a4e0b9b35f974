namespace TelroTo.Common.Resources {
    using System;
    
    
    public partial class CommonResources {
        
        /// <summary>
        ///   Looks up a localized string similar to This computer could not be contacted..
        /// </summary>
        public static string STE_UNABLE_TO_REACH_THIS_MACHINE {
            get {
                return ResourceManager.GetString("STE_UNABLE_TO_REACH_THIS_MACHINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not recruit this computer because it is already recruited&lt;br /&gt;(thumbprint&lt;br /&gt;{0}).&lt;br /&gt;To resolve this, this computer must be uninstalled and reinstalled..
        /// </summary>
        public static string STE_UNABLE_TO_RECRUIT_MACHINE_BECAUSE_ALREADY_ENROLLED {
            get {
                return ResourceManager.GetString("STE_UNABLE_TO_RECRUIT_MACHINE_BECAUSE_ALREADY_ENROLLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The new computer certificate does not match the certificate given to the GUS&lt;br /&gt;for this computer. To resolve this issue, run the installation package or re-install this computer..
        /// </summary>
        public static string STE_UNABLE_TO_RECRUIT_MACHINE_DUE_TO_MACHINE_CERTIFICATE_MISMATCH {
            get {
                return ResourceManager.GetString("STE_UNABLE_TO_RECRUIT_MACHINE_DUE_TO_MACHINE_CERTIFICATE_MISMATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The computer hosting the GUS had their GUS certificate replaced.&lt;br /&gt;To resolve this issue, run the installation package or re-install this computer..
        /// </summary>
        public static string STE_UNABLE_TO_RECRUIT_MACHINE_DUE_TO_MASTER_GUS_CERTIFICATE_MISMATCH {
            get {
                return ResourceManager.GetString("STE_UNABLE_TO_RECRUIT_MACHINE_DUE_TO_MASTER_GUS_CERTIFICATE_MISMATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not recruit this computer. The computer might already be recruited, or the GUS may not be fully initialized. Please wait 5 minutes and run the installer one more time. To resolve the issue, this computer must be uninstalled and reinstalled.&lt;br /&gt;.
        /// </summary>
        public static string STE_UNABLE_TO_RECRUIT_MACHINE_DUE_TO_UNKNOWN_ERROR {
            get {
                return ResourceManager.GetString("STE_UNABLE_TO_RECRUIT_MACHINE_DUE_TO_UNKNOWN_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unhandled error..
        /// </summary>
        public static string STE_UNHANDLED_ERROR {
            get {
                return ResourceManager.GetString("STE_UNHANDLED_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to parse the list of Lantedor Update Service units..
        /// </summary>
        public static string STE_UNITS_ERROR_FAILED_TO_PARSE {
            get {
                return ResourceManager.GetString("STE_UNITS_ERROR_FAILED_TO_PARSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error getting the list of Lantedor Update Service units..
        /// </summary>
        public static string STE_UNITS_ERROR_GETTING_LIST {
            get {
                return ResourceManager.GetString("STE_UNITS_ERROR_GETTING_LIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error when parsing Lantedor Update Service units. Please make sure the host can download this package..
        /// </summary>
        public static string STE_UNITS_ERROR_PARSING {
            get {
                return ResourceManager.GetString("STE_UNITS_ERROR_PARSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Response is null..
        /// </summary>
        public static string STE_UNITS_ERROR_RESPONSE_NULL {
            get {
                return ResourceManager.GetString("STE_UNITS_ERROR_RESPONSE_NULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string STE_UNKNOWN {
            get {
                return ResourceManager.GetString("STE_UNKNOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown Gpack Item Type..
        /// </summary>
        public static string STE_UNKNOWN_GPACK_ITEM_TYPE_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_UNKNOWN_GPACK_ITEM_TYPE_EXCEPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsaved Changes.
        /// </summary>
        public static string STE_UNSAVED_CHANGES_HEADER {
            get {
                return ResourceManager.GetString("STE_UNSAVED_CHANGES_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are unsaved changes. Are you OK with discarding those changes?.
        /// </summary>
        public static string STE_UNSAVED_CHANGES_MESSAGE {
            get {
                return ResourceManager.GetString("STE_UNSAVED_CHANGES_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsupported Server Configuration Exception. The TelroTo must match the Lantedor Archiver version. The specified sites will not be able to connect..
        /// </summary>
        public static string STE_UNSUPPORTED_SERVER_CONFIGURATION_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_UNSUPPORTED_SERVER_CONFIGURATION_EXCEPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Up to Date.
        /// </summary>
        public static string STE_UP_TO_DATE {
            get {
                return ResourceManager.GetString("STE_UP_TO_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to updates are available. Review the update plan and when ready, proceed with the update..
        /// </summary>
        public static string STE_UPDATE_AVAILABLE_CAPS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_UPDATE_AVAILABLE_CAPS_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to updates are available. Review the update plan and when ready, proceed with the update..
        /// </summary>
        public static string STE_UPDATE_AVAILABLE_MESSAGE {
            get {
                return ResourceManager.GetString("STE_UPDATE_AVAILABLE_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update complete..
        /// </summary>
        public static string STE_UPDATE_COMPLETE {
            get {
                return ResourceManager.GetString("STE_UPDATE_COMPLETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to scan for firmware recommendations..
        /// </summary>
        public static string STE_UPDATE_FIRMWARE_RECOMMENDATIONS_FAILED {
            get {
                return ResourceManager.GetString("STE_UPDATE_FIRMWARE_RECOMMENDATIONS_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to update has been successfully completed..
        /// </summary>
        public static string STE_UPDATE_MESSAGE {
            get {
                return ResourceManager.GetString("STE_UPDATE_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Computer reboot is required for the updates to take effect.&lt;br/&gt;.
        /// </summary>
        public static string STE_UPDATE_NEEDS_REBOOT {
            get {
                return ResourceManager.GetString("STE_UPDATE_NEEDS_REBOOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recommended firmware available, click &quot;Firmware updates&quot; tab for details..
        /// </summary>
        public static string STE_UPDATE_REC_FIRMWARE_NEEDED {
            get {
                return ResourceManager.GetString("STE_UPDATE_REC_FIRMWARE_NEEDED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to update to &lt;b&gt;{0}&lt;/b&gt; is required to maintain compatibility..
        /// </summary>
        public static string STE_UPDATE_REQUIRED_MESSAGE {
            get {
                return ResourceManager.GetString("STE_UPDATE_REQUIRED_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update complete for:&lt;br/&gt;(Update Package Type) Update Package Name.
        /// </summary>
        public static string STE_UPDATE_RESULTS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_UPDATE_RESULTS_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local server computer is recommended to be updated as well..
        /// </summary>
        public static string STE_UPDATE_SECURITY_CENTER_LOCAL_RECOMMENDATIONS {
            get {
                return ResourceManager.GetString("STE_UPDATE_SECURITY_CENTER_LOCAL_RECOMMENDATIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Using the built-in Windows Update service now..
        /// </summary>
        public static string STE_UPDATE_USING_BUILT_IN_WINDOWS_UPDATE_SERVICE {
            get {
                return ResourceManager.GetString("STE_UPDATE_USING_BUILT_IN_WINDOWS_UPDATE_SERVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating {0} with the following warning(s):&lt;br/&gt;.
        /// </summary>
        public static string STE_UPDATE_WARNINGS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_UPDATE_WARNINGS_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating {0}....
        /// </summary>
        public static string STE_UPDATING_MESSAGE {
            get {
                return ResourceManager.GetString("STE_UPDATING_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating {0} ({1} rows)....
        /// </summary>
        public static string STE_UPDATING_WITH_FILTER {
            get {
                return ResourceManager.GetString("STE_UPDATING_WITH_FILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please note: The license file(s) will not be updated. Please contact your Partner to extend the SMA or to upgrade your version..
        /// </summary>
        public static string STE_UPGRADE_LICENSE {
            get {
                return ResourceManager.GetString("STE_UPGRADE_LICENSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use the default username and password..
        /// </summary>
        public static string STE_USE_DEFAULT_USERNAME_AND_PASSWORD_MESSAGE {
            get {
                return ResourceManager.GetString("STE_USE_DEFAULT_USERNAME_AND_PASSWORD_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User guide ↗.
        /// </summary>
        public static string STE_USER_GUIDE {
            get {
                return ResourceManager.GetString("STE_USER_GUIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User is not administrator..
        /// </summary>
        public static string STE_USER_IS_NOT_ADMINISTRATOR {
            get {
                return ResourceManager.GetString("STE_USER_IS_NOT_ADMINISTRATOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Username.
        /// </summary>
        public static string STE_USER_NAME_MESSAGE {
            get {
                return ResourceManager.GetString("STE_USER_NAME_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validating {0}....
        /// </summary>
        public static string STE_VALIDATING_MESSAGE {
            get {
                return ResourceManager.GetString("STE_VALIDATING_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version History.
        /// </summary>
        public static string STE_VERSION_HISTORY_MESSAGE {
            get {
                return ResourceManager.GetString("STE_VERSION_HISTORY_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        public static string STE_VERSION_MESSAGE {
            get {
                return ResourceManager.GetString("STE_VERSION_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2.0.
        /// </summary>
        public static string STE_VERSION2_POINT0 {
            get {
                return ResourceManager.GetString("STE_VERSION2_POINT0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Redesigned user interface.
        /// </summary>
        public static string STE_VERSION2_POINT0_FEATURE1 {
            get {
                return ResourceManager.GetString("STE_VERSION2_POINT0_FEATURE1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic recommendations for firmware&lt;br&gt;Health check validation &lt;b&gt;(Soon)&lt;/b&gt;.
        /// </summary>
        public static string STE_VERSION2_POINT0_FEATURE2 {
            get {
                return ResourceManager.GetString("STE_VERSION2_POINT0_FEATURE2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual updates (OS Patches, Third-party)&lt;br&gt;&lt;b&gt;(Soon)&lt;/b&gt;.
        /// </summary>
        public static string STE_VERSION2_POINT0_FEATURE3 {
            get {
                return ResourceManager.GetString("STE_VERSION2_POINT0_FEATURE3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto-update system&lt;br&gt;&lt;b&gt;(Soon)&lt;/b&gt;.
        /// </summary>
        public static string STE_VERSION2_POINT0_FEATURE4 {
            get {
                return ResourceManager.GetString("STE_VERSION2_POINT0_FEATURE4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to API integration&lt;br&gt;&lt;b&gt;(Soon)&lt;/b&gt;.
        /// </summary>
        public static string STE_VERSION2_POINT0_FEATURE5 {
            get {
                return ResourceManager.GetString("STE_VERSION2_POINT0_FEATURE5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2.1.
        /// </summary>
        public static string STE_VERSION2_POINT1 {
            get {
                return ResourceManager.GetString("STE_VERSION2_POINT1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual updates (OS Patches, Third-party) &lt;b&gt;IMPROVED&lt;/b&gt;.
        /// </summary>
        public static string STE_VERSION2_POINT1_FEATURE1 {
            get {
                return ResourceManager.GetString("STE_VERSION2_POINT1_FEATURE1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto-update system &lt;b&gt;IMPROVED&lt;/b&gt;.
        /// </summary>
        public static string STE_VERSION2_POINT1_FEATURE2 {
            get {
                return ResourceManager.GetString("STE_VERSION2_POINT1_FEATURE2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plug-ins auto updating from vendor &lt;b&gt;(NEW)&lt;/b&gt;.
        /// </summary>
        public static string STE_VERSION2_POINT1_FEATURE3 {
            get {
                return ResourceManager.GetString("STE_VERSION2_POINT1_FEATURE3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to API integration&lt;br&gt;&lt;b&gt;(Soon)&lt;/b&gt;.
        /// </summary>
        public static string STE_VERSION2_POINT1_FEATURE4 {
            get {
                return ResourceManager.GetString("STE_VERSION2_POINT1_FEATURE4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Latest Update Result..
        /// </summary>
        public static string STE_VIEW_LATEST_UPDATE_RESULT_MESSAGE {
            get {
                return ResourceManager.GetString("STE_VIEW_LATEST_UPDATE_RESULT_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following computer(s) might reboot during the update process:&lt;br&gt;.
        /// </summary>
        public static string STE_WARNING_COMPUTER_MIGHT_REBOOT {
            get {
                return ResourceManager.GetString("STE_WARNING_COMPUTER_MIGHT_REBOOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan Manager Server is not patched by the GUS. Please manually update the Plan Manager Server..
        /// </summary>
        public static string STE_WARNING_PLAN_MANAGER_MANUAL_UPDATE {
            get {
                return ResourceManager.GetString("STE_WARNING_PLAN_MANAGER_MANUAL_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updated plug-ins are available for installation but need to be applied manually. Review the plan for details, then download and install the plug-ins manually..
        /// </summary>
        public static string STE_WARNING_PLUGINS_MANUAL_UPDATE {
            get {
                return ResourceManager.GetString("STE_WARNING_PLUGINS_MANUAL_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product is incompatible with specified action. The action will be skipped..
        /// </summary>
        public static string STE_WARNING_PRODUCT_COMPATIBILITY {
            get {
                return ResourceManager.GetString("STE_WARNING_PRODUCT_COMPATIBILITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update product manually..
        /// </summary>
        public static string STE_WARNING_UPDATE_PRODUCT_MANUALLY {
            get {
                return ResourceManager.GetString("STE_WARNING_UPDATE_PRODUCT_MANUALLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warnings.
        /// </summary>
        public static string STE_WARNINGS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_WARNINGS_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Proxy cannot be null..
        /// </summary>
        public static string STE_WEB_PROXY_NULL_REFERENCE_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_WEB_PROXY_NULL_REFERENCE_EXCEPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Welcome to the&lt;br /&gt;Update Utility Tool.&lt;br /&gt;&lt;br /&gt;&lt;br /&gt;To get started, add at least one computer to your workstations list..
        /// </summary>
        public static string STE_WELCOME_MESSAGE {
            get {
                return ResourceManager.GetString("STE_WELCOME_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This computer is already part of the current list of computers..
        /// </summary>
        public static string STE_WORKSTATION_ALREADY_PART_OF_LIST {
            get {
                return ResourceManager.GetString("STE_WORKSTATION_ALREADY_PART_OF_LIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to is already part of the current list of computers..
        /// </summary>
        public static string STE_WORKSTATION_ALREADY_PART_OF_LIST_MESSAGE {
            get {
                return ResourceManager.GetString("STE_WORKSTATION_ALREADY_PART_OF_LIST_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This computer is already part of the current list of servers..
        /// </summary>
        public static string STE_WORKSTATION_ALREADY_PART_OF_SERVER_LIST {
            get {
                return ResourceManager.GetString("STE_WORKSTATION_ALREADY_PART_OF_SERVER_LIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to set your computer as the master GUS. Please try again in a few minutes..
        /// </summary>
        public static string STE_WORKSTATION_CANNOT_BE_MASTER_GUS {
            get {
                return ResourceManager.GetString("STE_WORKSTATION_CANNOT_BE_MASTER_GUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate computers detected and cannot be added. Please resolve the conflicts after the application was loaded by clicking on the warning icon..
        /// </summary>
        public static string STE_WORKSTATION_DUPLICATES_MESSAGE {
            get {
                return ResourceManager.GetString("STE_WORKSTATION_DUPLICATES_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to add computer to the database. Verify it is registered in the GUS portal &amp; online..
        /// </summary>
        public static string STE_WORKSTATION_FAILED_TO_ADD {
            get {
                return ResourceManager.GetString("STE_WORKSTATION_FAILED_TO_ADD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to delete computer from the database. Verify it is registered in the GUS portal &amp; online..
        /// </summary>
        public static string STE_WORKSTATION_FAILED_TO_DELETE {
            get {
                return ResourceManager.GetString("STE_WORKSTATION_FAILED_TO_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to is offline so it cannot be added. Please try again after the computer has been turned into a online state..
        /// </summary>
        public static string STE_WORKSTATION_IS_OFFLINE_MESSAGE {
            get {
                return ResourceManager.GetString("STE_WORKSTATION_IS_OFFLINE_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to set the master GUS. Please try again in a few minutes..
        /// </summary>
        public static string STE_WORKSTATION_MASTER_COULD_NOT_BE_SET {
            get {
                return ResourceManager.GetString("STE_WORKSTATION_MASTER_COULD_NOT_BE_SET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to load informations of the computer &apos;{0}&apos;. Please ensure the computer name is valid and that the IP address does not change..
        /// </summary>
        public static string STE_WORKSTATION_MESSAGE {
            get {
                return ResourceManager.GetString("STE_WORKSTATION_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot create the computer: Unique Identifier is null..
        /// </summary>
        public static string STE_WORKSTATION_UNIQUE_IDENTIFIER_NULL {
            get {
                return ResourceManager.GetString("STE_WORKSTATION_UNIQUE_IDENTIFIER_NULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Computers list is refreshing....
        /// </summary>
        public static string STE_WORKSTATIONS_LIST_REFRESHING {
            get {
                return ResourceManager.GetString("STE_WORKSTATIONS_LIST_REFRESHING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Listed computers. Please click on the &apos;+&apos; button to add computers..
        /// </summary>
        public static string STE_WORKSTATIONS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_WORKSTATIONS_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The xml file path cannot be null..
        /// </summary>
        public static string STE_XML_FILE_PATH_ARGUMENT_NULL_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_XML_FILE_PATH_ARGUMENT_NULL_EXCEPTION", resourceCulture);
            }
        }
    }
}
