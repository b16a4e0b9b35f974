namespace TelroTo.Common.Resources {
    public partial class CommonResources {

        public static string STE_FAILED_TO_RETRIEVE_DOWNLOAD_FOLDER_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_DOWNLOAD_FOLDER_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_RETRIEVE_FORCE_DISABLE_BACKGROUND_CHECK_PERMISSIONS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_FORCE_DISABLE_BACKGROUND_CHECK_PERMISSIONS_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_RETRIEVE_IF_THIS_MACHINE_IS_A_MAIN_LORLETRO_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_IF_THIS_MACHINE_IS_A_MAIN_LORLETRO_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_RETRIEVE_IF_THIS_MACHINE_IS_A_MASTER_LORLETRO_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_IF_THIS_MACHINE_IS_A_MASTER_LORLETRO_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_RETRIEVE_LATEST_INSTALLATION_RESULTS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_LATEST_INSTALLATION_RESULTS_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_RETRIEVE_LIST_OF_PEERS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_LIST_OF_PEERS_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_RETRIEVE_LIST_OF_WORKSTATIONS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_LIST_OF_WORKSTATIONS_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_RETRIEVE_LOG_CONFIGURATION_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_LOG_CONFIGURATION_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_RETRIEVE_SERVER_ADMIN_PORT_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_SERVER_ADMIN_PORT_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_RETRIEVE_THE_LANTEDOR_PRODUCTS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_THE_LANTEDOR_PRODUCTS_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_RETRIEVE_THE_LAST_CHECK_FOR_UPDATES_TIME_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_THE_LAST_CHECK_FOR_UPDATES_TIME_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_RETRIEVE_THE_LATEST_UPDATES_FOR_REMOTE_MACHINES_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_THE_LATEST_UPDATES_FOR_REMOTE_MACHINES_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_RETRIEVE_THE_LATEST_UPDATES_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_THE_LATEST_UPDATES_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_RETRIEVE_THE_PRODUCT_VERSIONS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_THE_PRODUCT_VERSIONS_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_RETRIEVE_THE_SLAVE_SERVICE_STATE_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_THE_SLAVE_SERVICE_STATE_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_RETRIEVE_UPDATE_WARNINGS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_UPDATE_WARNINGS_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_SET_DOWNLOAD_PATH {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_SET_DOWNLOAD_PATH", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_SET_FORCE_DISABLE_BACKGROUND_CHECK {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_SET_FORCE_DISABLE_BACKGROUND_CHECK", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_SET_IS_BACKGROUND_CHECK {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_SET_IS_BACKGROUND_CHECK", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_SET_IS_LOCAL_MACHINE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_SET_IS_LOCAL_MACHINE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_SET_PEER_CONFIGURATION {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_SET_PEER_CONFIGURATION", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_START_THE_DOWNLOAD_FOR_THE_SELECTED_PRODUCTS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_START_THE_DOWNLOAD_FOR_THE_SELECTED_PRODUCTS_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_START_THE_UPDATE_OF_THE_LORLETRO_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_START_THE_UPDATE_OF_THE_LORLETRO_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_START_THE_UPDATE_OF_THE_SELECTED_PRODUCTS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_START_THE_UPDATE_OF_THE_SELECTED_PRODUCTS_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_UNHIDE_FILE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_UNHIDE_FILE", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_UPDATE_MANDATORY_PRODUCTS {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_UPDATE_MANDATORY_PRODUCTS", resourceCulture);
            }
        }
        public static string STE_FAILED_TO_VALIDATE_PASSWORD {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_VALIDATE_PASSWORD", resourceCulture);
            }
        }
        public static string STE_FAILURE_CANNOT_EXECUTE_REQUEST {
            get {
                return ResourceManager.GetString("STE_FAILURE_CANNOT_EXECUTE_REQUEST", resourceCulture);
            }
        }
        public static string STE_FAILURE_CANNOT_EXTRACT_GPACK_OUT_OF_SPACE {
            get {
                return ResourceManager.GetString("STE_FAILURE_CANNOT_EXTRACT_GPACK_OUT_OF_SPACE", resourceCulture);
            }
        }
        public static string STE_FAILURE_DECRYPTING_SC_REST_CREDENTIALS {
            get {
                return ResourceManager.GetString("STE_FAILURE_DECRYPTING_SC_REST_CREDENTIALS", resourceCulture);
            }
        }
        public static string STE_FAILURE_DOWNLOAD_GPACK {
            get {
                return ResourceManager.GetString("STE_FAILURE_DOWNLOAD_GPACK", resourceCulture);
            }
        }
        public static string STE_FAILURE_ENCRYPTING_SC_REST_CREDENTIALS {
            get {
                return ResourceManager.GetString("STE_FAILURE_ENCRYPTING_SC_REST_CREDENTIALS", resourceCulture);
            }
        }
        public static string STE_FAILURE_EXTRACTION {
            get {
                return ResourceManager.GetString("STE_FAILURE_EXTRACTION", resourceCulture);
            }
        }
        public static string STE_FAILURE_EXTRACTION_PROCESS {
            get {
                return ResourceManager.GetString("STE_FAILURE_EXTRACTION_PROCESS", resourceCulture);
            }
        }
        public static string STE_FAILURE_GET_GUS_SLAVES {
            get {
                return ResourceManager.GetString("STE_FAILURE_GET_GUS_SLAVES", resourceCulture);
            }
        }
        public static string STE_FAILURE_GET_LOG_SETTINGS {
            get {
                return ResourceManager.GetString("STE_FAILURE_GET_LOG_SETTINGS", resourceCulture);
            }
        }
        public static string STE_FAILURE_GET_SECURITY_CENTER_LICENSE {
            get {
                return ResourceManager.GetString("STE_FAILURE_GET_SECURITY_CENTER_LICENSE", resourceCulture);
            }
        }
        public static string STE_FAILURE_GETTING_DIRECTORY_MACHINE_NAME {
            get {
                return ResourceManager.GetString("STE_FAILURE_GETTING_DIRECTORY_MACHINE_NAME", resourceCulture);
            }
        }
        public static string STE_FAILURE_GETTING_SERVER_ADMIN {
            get {
                return ResourceManager.GetString("STE_FAILURE_GETTING_SERVER_ADMIN", resourceCulture);
            }
        }
        public static string STE_FAILURE_GPACK_EXTRACTION {
            get {
                return ResourceManager.GetString("STE_FAILURE_GPACK_EXTRACTION", resourceCulture);
            }
        }
        public static string STE_FAILURE_GPACK_ITEM_VALIDATION {
            get {
                return ResourceManager.GetString("STE_FAILURE_GPACK_ITEM_VALIDATION", resourceCulture);
            }
        }
        public static string STE_FAILURE_GPACK_NOT_APPLICABLE {
            get {
                return ResourceManager.GetString("STE_FAILURE_GPACK_NOT_APPLICABLE", resourceCulture);
            }
        }
        public static string STE_FAILURE_GPACK_VALIDATION {
            get {
                return ResourceManager.GetString("STE_FAILURE_GPACK_VALIDATION", resourceCulture);
            }
        }
        public static string STE_FAILURE_GSC_INVALID_VERSION {
            get {
                return ResourceManager.GetString("STE_FAILURE_GSC_INVALID_VERSION", resourceCulture);
            }
        }
        public static string STE_FAILURE_GSC_UPDATE_DOWNGRADE {
            get {
                return ResourceManager.GetString("STE_FAILURE_GSC_UPDATE_DOWNGRADE", resourceCulture);
            }
        }
        public static string STE_FAILURE_GSC_UPDATE_INVALID_GPACK_ITEM {
            get {
                return ResourceManager.GetString("STE_FAILURE_GSC_UPDATE_INVALID_GPACK_ITEM", resourceCulture);
            }
        }
        public static string STE_FAILURE_GSC_UPDATE_OTHER_APPLICATION {
            get {
                return ResourceManager.GetString("STE_FAILURE_GSC_UPDATE_OTHER_APPLICATION", resourceCulture);
            }
        }
        public static string STE_FAILURE_GUS_UPDATE_FIRST {
            get {
                return ResourceManager.GetString("STE_FAILURE_GUS_UPDATE_FIRST", resourceCulture);
            }
        }
        public static string STE_FAILURE_INSTALLATION_FAILED {
            get {
                return ResourceManager.GetString("STE_FAILURE_INSTALLATION_FAILED", resourceCulture);
            }
        }
        public static string STE_FAILURE_INSTALLATION_FAILED_MISSING_UPDATER {
            get {
                return ResourceManager.GetString("STE_FAILURE_INSTALLATION_FAILED_MISSING_UPDATER", resourceCulture);
            }
        }
        public static string STE_FAILURE_INSTALLATION_FAILED_REAPPLY_UPDATES {
            get {
                return ResourceManager.GetString("STE_FAILURE_INSTALLATION_FAILED_REAPPLY_UPDATES", resourceCulture);
            }
        }
        public static string STE_FAILURE_INSTALLATION_FAILED_UNABLE_TO_RETRIEVE_NEW_VERSION {
            get {
                return ResourceManager.GetString("STE_FAILURE_INSTALLATION_FAILED_UNABLE_TO_RETRIEVE_NEW_VERSION", resourceCulture);
            }
        }
        public static string STE_FAILURE_INSTALLATION_FAILED_VERSION_DOES_NOT_MATCH {
            get {
                return ResourceManager.GetString("STE_FAILURE_INSTALLATION_FAILED_VERSION_DOES_NOT_MATCH", resourceCulture);
            }
        }
        public static string STE_FAILURE_INSTALLATION_UNKNOWN_ERROR {
            get {
                return ResourceManager.GetString("STE_FAILURE_INSTALLATION_UNKNOWN_ERROR", resourceCulture);
            }
        }
        public static string STE_FAILURE_INVALID_GPACK {
            get {
                return ResourceManager.GetString("STE_FAILURE_INVALID_GPACK", resourceCulture);
            }
        }
        public static string STE_FAILURE_INVALID_GPACK_SIGNATURE {
            get {
                return ResourceManager.GetString("STE_FAILURE_INVALID_GPACK_SIGNATURE", resourceCulture);
            }
        }
        public static string STE_FAILURE_INVALID_GUS_SELECTED {
            get {
                return ResourceManager.GetString("STE_FAILURE_INVALID_GUS_SELECTED", resourceCulture);
            }
        }
        public static string STE_FAILURE_INVALID_ITEM_SELECTION {
            get {
                return ResourceManager.GetString("STE_FAILURE_INVALID_ITEM_SELECTION", resourceCulture);
            }
        }
        public static string STE_FAILURE_INVALID_PARAMETERS {
            get {
                return ResourceManager.GetString("STE_FAILURE_INVALID_PARAMETERS", resourceCulture);
            }
        }
        public static string STE_FAILURE_ITEM_CANNOT_BE_INSTALLED {
            get {
                return ResourceManager.GetString("STE_FAILURE_ITEM_CANNOT_BE_INSTALLED", resourceCulture);
            }
        }
        public static string STE_FAILURE_ITEM_UPDATE_CLOSE_APPLICATIONS {
            get {
                return ResourceManager.GetString("STE_FAILURE_ITEM_UPDATE_CLOSE_APPLICATIONS", resourceCulture);
            }
        }
        public static string STE_FAILURE_MANDATORY_GUS_UPDATE_NOT_SELECTED {
            get {
                return ResourceManager.GetString("STE_FAILURE_MANDATORY_GUS_UPDATE_NOT_SELECTED", resourceCulture);
            }
        }
        public static string STE_FAILURE_MANDATORY_UPDATE_NOT_SELECTED {
            get {
                return ResourceManager.GetString("STE_FAILURE_MANDATORY_UPDATE_NOT_SELECTED", resourceCulture);
            }
        }
        public static string STE_FAILURE_MOBILE_INVALID_VERSION {
            get {
                return ResourceManager.GetString("STE_FAILURE_MOBILE_INVALID_VERSION", resourceCulture);
            }
        }
        public static string STE_FAILURE_MOBILE_UPDATE_DOWNGRADE {
            get {
                return ResourceManager.GetString("STE_FAILURE_MOBILE_UPDATE_DOWNGRADE", resourceCulture);
            }
        }
        public static string STE_FAILURE_MOBILE_UPDATE_MULTIPLE_VERSIONS {
            get {
                return ResourceManager.GetString("STE_FAILURE_MOBILE_UPDATE_MULTIPLE_VERSIONS", resourceCulture);
            }
        }
        public static string STE_FAILURE_NO_ITEMS_TO_UPDATE {
            get {
                return ResourceManager.GetString("STE_FAILURE_NO_ITEMS_TO_UPDATE", resourceCulture);
            }
        }
        public static string STE_FAILURE_NO_PEERS_FOUND {
            get {
                return ResourceManager.GetString("STE_FAILURE_NO_PEERS_FOUND", resourceCulture);
            }
        }
        public static string STE_FAILURE_PATROLLER_INVALID_VERSION {
            get {
                return ResourceManager.GetString("STE_FAILURE_PATROLLER_INVALID_VERSION", resourceCulture);
            }
        }
        public static string STE_FAILURE_PATROLLER_UPDATE_DOWNGRADE {
            get {
                return ResourceManager.GetString("STE_FAILURE_PATROLLER_UPDATE_DOWNGRADE", resourceCulture);
            }
        }
        public static string STE_FAILURE_PATROLLER_UPDATE_MULTIPLE_VERSIONS {
            get {
                return ResourceManager.GetString("STE_FAILURE_PATROLLER_UPDATE_MULTIPLE_VERSIONS", resourceCulture);
            }
        }
        public static string STE_FAILURE_PEER_IS_BUSY {
            get {
                return ResourceManager.GetString("STE_FAILURE_PEER_IS_BUSY", resourceCulture);
            }
        }
        public static string STE_FAILURE_REFRESH_WORKSTATIONS {
            get {
                return ResourceManager.GetString("STE_FAILURE_REFRESH_WORKSTATIONS", resourceCulture);
            }
        }
        public static string STE_FAILURE_REQUIRED_UPDATE_NOT_SELECTED {
            get {
                return ResourceManager.GetString("STE_FAILURE_REQUIRED_UPDATE_NOT_SELECTED", resourceCulture);
            }
        }
        public static string STE_FAILURE_SAM_INVALID_VERSION {
            get {
                return ResourceManager.GetString("STE_FAILURE_SAM_INVALID_VERSION", resourceCulture);
            }
        }
        public static string STE_FAILURE_SAM_UPDATE_DOWNGRADE {
            get {
                return ResourceManager.GetString("STE_FAILURE_SAM_UPDATE_DOWNGRADE", resourceCulture);
            }
        }
        public static string STE_FAILURE_SAM_UPDATE_MULTIPLE_VERSIONS {
            get {
                return ResourceManager.GetString("STE_FAILURE_SAM_UPDATE_MULTIPLE_VERSIONS", resourceCulture);
            }
        }
        public static string STE_FAILURE_SDK_INVALID_VERSION {
            get {
                return ResourceManager.GetString("STE_FAILURE_SDK_INVALID_VERSION", resourceCulture);
            }
        }
        public static string STE_FAILURE_SDK_UPDATE_DOWNGRADE {
            get {
                return ResourceManager.GetString("STE_FAILURE_SDK_UPDATE_DOWNGRADE", resourceCulture);
            }
        }
        public static string STE_FAILURE_SECURITY_CENTER_ITEM_EXTRACTION_PROCESS {
            get {
                return ResourceManager.GetString("STE_FAILURE_SECURITY_CENTER_ITEM_EXTRACTION_PROCESS", resourceCulture);
            }
        }
        public static string STE_FAILURE_SET_LOG_SETTINGS {
            get {
                return ResourceManager.GetString("STE_FAILURE_SET_LOG_SETTINGS", resourceCulture);
            }
        }
        public static string STE_FAILURE_UNKNOWN {
            get {
                return ResourceManager.GetString("STE_FAILURE_UNKNOWN", resourceCulture);
            }
        }
        public static string STE_FAILURE_UPDATE_APPLICATION_UPGRADE_FAILED {
            get {
                return ResourceManager.GetString("STE_FAILURE_UPDATE_APPLICATION_UPGRADE_FAILED", resourceCulture);
            }
        }
        public static string STE_FAILURE_UPGRADE_COMPATIBILITY_PACKS {
            get {
                return ResourceManager.GetString("STE_FAILURE_UPGRADE_COMPATIBILITY_PACKS", resourceCulture);
            }
        }
        public static string STE_FAILURE_UPGRADE_COMPATIBILITY_PACKS_FORMAT {
            get {
                return ResourceManager.GetString("STE_FAILURE_UPGRADE_COMPATIBILITY_PACKS_FORMAT", resourceCulture);
            }
        }
        public static string STE_FAILURE_UPGRADE_LICENSE {
            get {
                return ResourceManager.GetString("STE_FAILURE_UPGRADE_LICENSE", resourceCulture);
            }
        }
        public static string STE_FAILURE_UPGRADE_LICENSE_INVALID {
            get {
                return ResourceManager.GetString("STE_FAILURE_UPGRADE_LICENSE_INVALID", resourceCulture);
            }
        }
        public static string STE_FAILURE_WINDOWS_INVALID_VERSION {
            get {
                return ResourceManager.GetString("STE_FAILURE_WINDOWS_INVALID_VERSION", resourceCulture);
            }
        }
        public static string STE_FAILURE_WINDOWS_UPDATE_DOWNGRADE {
            get {
                return ResourceManager.GetString("STE_FAILURE_WINDOWS_UPDATE_DOWNGRADE", resourceCulture);
            }
        }
        public static string STE_FILTER_UNITS_WITH_LOCAL_RECOMMENDATIONS {
            get {
                return ResourceManager.GetString("STE_FILTER_UNITS_WITH_LOCAL_RECOMMENDATIONS", resourceCulture);
            }
        }
        public static string STE_FILTERS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FILTERS_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FIRMWARE_RECOMMENDATIONS_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("STE_FIRMWARE_RECOMMENDATIONS_ALREADY_EXISTS", resourceCulture);
            }
        }
        public static string STE_FIRMWARE_RECOMMENDATIONS_NOT_SUPPORTED_MASTER {
            get {
                return ResourceManager.GetString("STE_FIRMWARE_RECOMMENDATIONS_NOT_SUPPORTED_MASTER", resourceCulture);
            }
        }
        public static string STE_FIRMWARE_RECOMMENDATIONS_NOT_SUPPORTED_SC_VERSION {
            get {
                return ResourceManager.GetString("STE_FIRMWARE_RECOMMENDATIONS_NOT_SUPPORTED_SC_VERSION", resourceCulture);
            }
        }
        public static string STE_FIRMWARE_REPORT_P_U_T_SUCCESSFUL {
            get {
                return ResourceManager.GetString("STE_FIRMWARE_REPORT_P_U_T_SUCCESSFUL", resourceCulture);
            }
        }
        public static string STE_FIRMWARE_REPORT_P_U_T_UN_SUCCESSFUL {
            get {
                return ResourceManager.GetString("STE_FIRMWARE_REPORT_P_U_T_UN_SUCCESSFUL", resourceCulture);
            }
        }
        public static string STE_FIRMWARE_VERSION_COMPUTE_DONE {
            get {
                return ResourceManager.GetString("STE_FIRMWARE_VERSION_COMPUTE_DONE", resourceCulture);
            }
        }
        public static string STE_FIRMWARE_VERSION_REST_SENDING {
            get {
                return ResourceManager.GetString("STE_FIRMWARE_VERSION_REST_SENDING", resourceCulture);
            }
        }
        public static string STE_FORBIDDEN_TARGET_NOT_AVAILABLE_TO_OTHER_PEERS {
            get {
                return ResourceManager.GetString("STE_FORBIDDEN_TARGET_NOT_AVAILABLE_TO_OTHER_PEERS", resourceCulture);
            }
        }
        public static string STE_FORCE_DISABLE_BACKGROUND_CHECK_CONFIRMATION_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FORCE_DISABLE_BACKGROUND_CHECK_CONFIRMATION_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FORCE_DISABLE_BACKGROUND_CHECKS_ALL_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FORCE_DISABLE_BACKGROUND_CHECKS_ALL_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FORCE_DISABLE_BACKGROUND_CHECKS_LOCAL_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FORCE_DISABLE_BACKGROUND_CHECKS_LOCAL_MESSAGE", resourceCulture);
            }
        }
        public static string STE_FORCE_DISABLE_BACKGROUND_CHECKS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FORCE_DISABLE_BACKGROUND_CHECKS_MESSAGE", resourceCulture);
            }
        }
        public static string STE_GENERAL_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GENERAL_MESSAGE", resourceCulture);
            }
        }
        public static string STE_LANTEDOR_COPYRIGHT_MESSAGE {
            get {
                return ResourceManager.GetString("STE_LANTEDOR_COPYRIGHT_MESSAGE", resourceCulture);
            }
        }
        public static string STE_LANTEDOR_MESSAGE {
            get {
                return ResourceManager.GetString("STE_LANTEDOR_MESSAGE", resourceCulture);
            }
        }
        public static string STE_LORLETRO_ACCOUNT_TOOLTIP_MESSAGE {
            get {
                return ResourceManager.GetString("STE_LORLETRO_ACCOUNT_TOOLTIP_MESSAGE", resourceCulture);
            }
        }
        public static string STE_LORLETRO_CREDENTIALS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_LORLETRO_CREDENTIALS_MESSAGE", resourceCulture);
            }
        }
        public static string STE_LORLETRO_MESSAGE {
            get {
                return ResourceManager.GetString("STE_LORLETRO_MESSAGE", resourceCulture);
            }
        }
        public static string STE_GET_DISTINCT_UNITS {
            get {
                return ResourceManager.GetString("STE_GET_DISTINCT_UNITS", resourceCulture);
            }
        }
        public static string STE_GET_FIRMWARE_RECOMMENDATION_REPORT {
            get {
                return ResourceManager.GetString("STE_GET_FIRMWARE_RECOMMENDATION_REPORT", resourceCulture);
            }
        }
        public static string STE_GET_LOCAL_RECOMMENDATION {
            get {
                return ResourceManager.GetString("STE_GET_LOCAL_RECOMMENDATION", resourceCulture);
            }
        }
        public static string STE_GET_NEWLY_ADDED_UNIT {
            get {
                return ResourceManager.GetString("STE_GET_NEWLY_ADDED_UNIT", resourceCulture);
            }
        }
        public static string STE_GET_RECOMMENDED_FIRMWARE_VERSION {
            get {
                return ResourceManager.GetString("STE_GET_RECOMMENDED_FIRMWARE_VERSION", resourceCulture);
            }
        }
        public static string STE_GET_REST_UNITS_DEBUG_LOG {
            get {
                return ResourceManager.GetString("STE_GET_REST_UNITS_DEBUG_LOG", resourceCulture);
            }
        }
        public static string STE_GETTING_GUS_SERVER_SLAVES {
            get {
                return ResourceManager.GetString("STE_GETTING_GUS_SERVER_SLAVES", resourceCulture);
            }
        }
        public static string STE_GPACK_EXTRACTION_FAILED {
            get {
                return ResourceManager.GetString("STE_GPACK_EXTRACTION_FAILED", resourceCulture);
            }
        }
        public static string STE_GPACK_EXTRACTION_FAILED_MISSING_GPACK_FILE {
            get {
                return ResourceManager.GetString("STE_GPACK_EXTRACTION_FAILED_MISSING_GPACK_FILE", resourceCulture);
            }
        }
        public static string STE_GPACK_ITEM_TYPE_CITIGRAF_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GPACK_ITEM_TYPE_CITIGRAF_MESSAGE", resourceCulture);
            }
        }
        public static string STE_GPACK_ITEM_TYPE_CLEAR_ID_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GPACK_ITEM_TYPE_CLEAR_ID_MESSAGE", resourceCulture);
            }
        }
        public static string STE_GPACK_ITEM_TYPE_MICROSOFT_WINDOWS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GPACK_ITEM_TYPE_MICROSOFT_WINDOWS_MESSAGE", resourceCulture);
            }
        }
        public static string STE_GPACK_ITEM_TYPE_MOBILE_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GPACK_ITEM_TYPE_MOBILE_MESSAGE", resourceCulture);
            }
        }
        public static string STE_GPACK_ITEM_TYPE_PATROLLER_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GPACK_ITEM_TYPE_PATROLLER_MESSAGE", resourceCulture);
            }
        }
        public static string STE_GPACK_ITEM_TYPE_PLUGIN_DECISION_SUPPORT_SYSTEM_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GPACK_ITEM_TYPE_PLUGIN_DECISION_SUPPORT_SYSTEM_MESSAGE", resourceCulture);
            }
        }
        public static string STE_GPACK_ITEM_TYPE_SAM_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GPACK_ITEM_TYPE_SAM_MESSAGE", resourceCulture);
            }
        }
        public static string STE_GPACK_ITEM_TYPE_SDK_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GPACK_ITEM_TYPE_SDK_MESSAGE", resourceCulture);
            }
        }
        public static string STE_GPACK_ITEM_TYPE_SECURITY_CENTER_CU_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GPACK_ITEM_TYPE_SECURITY_CENTER_CU_MESSAGE", resourceCulture);
            }
        }
        public static string STE_GPACK_ITEM_TYPE_SECURITY_CENTER_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GPACK_ITEM_TYPE_SECURITY_CENTER_MESSAGE", resourceCulture);
            }
        }
        public static string STE_GPACK_ITEM_TYPE_SECURITY_CENTER_SR_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GPACK_ITEM_TYPE_SECURITY_CENTER_SR_MESSAGE", resourceCulture);
            }
        }
        public static string STE_GPACK_ITEM_TYPE_SELF_UPDATER_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GPACK_ITEM_TYPE_SELF_UPDATER_MESSAGE", resourceCulture);
            }
        }
    }
}
