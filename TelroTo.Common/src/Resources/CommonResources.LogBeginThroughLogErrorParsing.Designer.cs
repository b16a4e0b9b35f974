namespace TelroTo.Common.Resources {
    public partial class CommonResources {
        
        public static string STE_LOG_BEGIN_CLONING_ALL_MACHINE {
            get {
                return ResourceManager.GetString("STE_LOG_BEGIN_CLONING_ALL_MACHINE", resourceCulture);
            }
        }
        
        public static string STE_LOG_BEGIN_CONFIGURATION_ALL_MACHINES {
            get {
                return ResourceManager.GetString("STE_LOG_BEGIN_CONFIGURATION_ALL_MACHINES", resourceCulture);
            }
        }
        
        public static string STE_LOG_BEGIN_INSTALLATION_RESULT {
            get {
                return ResourceManager.GetString("STE_LOG_BEGIN_INSTALLATION_RESULT", resourceCulture);
            }
        }
        
        public static string STE_LOG_BEGIN_REFRESH_PRODCTS_FOR {
            get {
                return ResourceManager.GetString("STE_LOG_BEGIN_REFRESH_PRODCTS_FOR", resourceCulture);
            }
        }
        
        public static string STE_LOG_BEGIN_REFRESH_PRODUCTS {
            get {
                return ResourceManager.GetString("STE_LOG_BEGIN_REFRESH_PRODUCTS", resourceCulture);
            }
        }
        
        public static string STE_LOG_BEGIN_REGISTERING_PROXIES {
            get {
                return ResourceManager.GetString("STE_LOG_BEGIN_REGISTERING_PROXIES", resourceCulture);
            }
        }
        
        public static string STE_LOG_BEGIN_REGISTERING_PROXIES_WORKSTATIONS {
            get {
                return ResourceManager.GetString("STE_LOG_BEGIN_REGISTERING_PROXIES_WORKSTATIONS", resourceCulture);
            }
        }
        
        public static string STE_LOG_BEGIN_REQUEST_STATES {
            get {
                return ResourceManager.GetString("STE_LOG_BEGIN_REQUEST_STATES", resourceCulture);
            }
        }
        
        public static string STE_LOG_BEGIN_REQUESTS_PRODUCTS {
            get {
                return ResourceManager.GetString("STE_LOG_BEGIN_REQUESTS_PRODUCTS", resourceCulture);
            }
        }
        
        public static string STE_LOG_BEGIN_SECURITY_CENTER_CONFIG {
            get {
                return ResourceManager.GetString("STE_LOG_BEGIN_SECURITY_CENTER_CONFIG", resourceCulture);
            }
        }
        
        public static string STE_LOG_BEGIN_STATES_ALL {
            get {
                return ResourceManager.GetString("STE_LOG_BEGIN_STATES_ALL", resourceCulture);
            }
        }
        
        public static string STE_LOG_BEGIN_STATES_OF {
            get {
                return ResourceManager.GetString("STE_LOG_BEGIN_STATES_OF", resourceCulture);
            }
        }
        
        public static string STE_LOG_BITS_DOWNLOAD_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_BITS_DOWNLOAD_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LOG_CANCELLED_PREVIOUS_DONLOAD {
            get {
                return ResourceManager.GetString("STE_LOG_CANCELLED_PREVIOUS_DONLOAD", resourceCulture);
            }
        }
        
        public static string STE_LOG_CANCELLED_TRANSFER {
            get {
                return ResourceManager.GetString("STE_LOG_CANCELLED_TRANSFER", resourceCulture);
            }
        }
        
        public static string STE_LOG_CANNOT_CHANGE_MAINTENANCE {
            get {
                return ResourceManager.GetString("STE_LOG_CANNOT_CHANGE_MAINTENANCE", resourceCulture);
            }
        }
        
        public static string STE_LOG_CANNOT_DESERIALIZE_FILENAME_INTO_OBJECTNAME {
            get {
                return ResourceManager.GetString("STE_LOG_CANNOT_DESERIALIZE_FILENAME_INTO_OBJECTNAME", resourceCulture);
            }
        }
        
        public static string STE_LOG_CANNOT_REFRESH_LICENSE {
            get {
                return ResourceManager.GetString("STE_LOG_CANNOT_REFRESH_LICENSE", resourceCulture);
            }
        }
        
        public static string STE_LOG_CERTIFICATE_BINDING_RETRY {
            get {
                return ResourceManager.GetString("STE_LOG_CERTIFICATE_BINDING_RETRY", resourceCulture);
            }
        }
        
        public static string STE_LOG_CERTIFICATE_COULD_NOT_BE_DELETED {
            get {
                return ResourceManager.GetString("STE_LOG_CERTIFICATE_COULD_NOT_BE_DELETED", resourceCulture);
            }
        }
        
        public static string STE_LOG_CERTIFICATE_COULD_NOT_BE_SAVED {
            get {
                return ResourceManager.GetString("STE_LOG_CERTIFICATE_COULD_NOT_BE_SAVED", resourceCulture);
            }
        }
        
        public static string STE_LOG_CERTIFICATE_COULD_NOT_BE_UPDATED {
            get {
                return ResourceManager.GetString("STE_LOG_CERTIFICATE_COULD_NOT_BE_UPDATED", resourceCulture);
            }
        }
        
        public static string STE_LOG_CERTIFICATE_COULD_NOT_BINDED_HTTPS {
            get {
                return ResourceManager.GetString("STE_LOG_CERTIFICATE_COULD_NOT_BINDED_HTTPS", resourceCulture);
            }
        }
        
        public static string STE_LOG_CERTIFICATE_COULD_NOT_BINDED_HTTPS_MISSING_USER {
            get {
                return ResourceManager.GetString("STE_LOG_CERTIFICATE_COULD_NOT_BINDED_HTTPS_MISSING_USER", resourceCulture);
            }
        }
        
        public static string STE_LOG_CERTIFICATE_NOT_FOUND_GENERATING_NEW_CERTIFICATE {
            get {
                return ResourceManager.GetString("STE_LOG_CERTIFICATE_NOT_FOUND_GENERATING_NEW_CERTIFICATE", resourceCulture);
            }
        }
        
        public static string STE_LOG_CERTIFICATE_WAS_GENERATED {
            get {
                return ResourceManager.GetString("STE_LOG_CERTIFICATE_WAS_GENERATED", resourceCulture);
            }
        }
        
        public static string STE_LOG_CERTIFICATE_WAS_NOT_GENERATED {
            get {
                return ResourceManager.GetString("STE_LOG_CERTIFICATE_WAS_NOT_GENERATED", resourceCulture);
            }
        }
        
        public static string STE_LOG_CERTIFICATIE_WAS_BINDED_ON_HTTPS_PORT {
            get {
                return ResourceManager.GetString("STE_LOG_CERTIFICATIE_WAS_BINDED_ON_HTTPS_PORT", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHANGE_PASSWORD_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_LOG_CHANGE_PASSWORD_EXCEPTION", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHANGE_PASSWORD_VALIDATE_CONFIG_TOOL_LOCAL_SERVER {
            get {
                return ResourceManager.GetString("STE_LOG_CHANGE_PASSWORD_VALIDATE_CONFIG_TOOL_LOCAL_SERVER", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHANGE_PASSWORD_VALIDATE_CONFIG_TOOL_MAIN_SERVER {
            get {
                return ResourceManager.GetString("STE_LOG_CHANGE_PASSWORD_VALIDATE_CONFIG_TOOL_MAIN_SERVER", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHANGED_PASSWORD_HAS_ERRORS {
            get {
                return ResourceManager.GetString("STE_LOG_CHANGED_PASSWORD_HAS_ERRORS", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHANGING_ENROLLMENT_STATE {
            get {
                return ResourceManager.GetString("STE_LOG_CHANGING_ENROLLMENT_STATE", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHANGING_GUS_SERVICE_USER_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_CHANGING_GUS_SERVICE_USER_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHANGING_INSTALLATION_PROGRESS {
            get {
                return ResourceManager.GetString("STE_LOG_CHANGING_INSTALLATION_PROGRESS", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHANGING_SC_MODE {
            get {
                return ResourceManager.GetString("STE_LOG_CHANGING_SC_MODE", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHANGING_SECURITY_CENTER_CRED {
            get {
                return ResourceManager.GetString("STE_LOG_CHANGING_SECURITY_CENTER_CRED", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHANGING_SERVER_ADMIN_PASSWORD {
            get {
                return ResourceManager.GetString("STE_LOG_CHANGING_SERVER_ADMIN_PASSWORD", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHECK_FOR_LATEST_UPDATED {
            get {
                return ResourceManager.GetString("STE_LOG_CHECK_FOR_LATEST_UPDATED", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHECK_FOR_UPDATE_BASE_ADDRESS {
            get {
                return ResourceManager.GetString("STE_LOG_CHECK_FOR_UPDATE_BASE_ADDRESS", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHECK_FOR_UPDATE_FAILURE {
            get {
                return ResourceManager.GetString("STE_LOG_CHECK_FOR_UPDATE_FAILURE", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHECK_FOR_UPDATE_INFORMATION_LEVEL {
            get {
                return ResourceManager.GetString("STE_LOG_CHECK_FOR_UPDATE_INFORMATION_LEVEL", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHECK_FOR_UPDATE_PROXY_CALL_INFORMATION {
            get {
                return ResourceManager.GetString("STE_LOG_CHECK_FOR_UPDATE_PROXY_CALL_INFORMATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHECK_FOR_UPDATE_RESULT {
            get {
                return ResourceManager.GetString("STE_LOG_CHECK_FOR_UPDATE_RESULT", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHECK_FOR_UPDATE_SUCCESS {
            get {
                return ResourceManager.GetString("STE_LOG_CHECK_FOR_UPDATE_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_LOG_CHECK_FOR_UPDATES_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_CHECK_FOR_UPDATES_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LOG_CLEANING_EXTRACT_FOLDERS {
            get {
                return ResourceManager.GetString("STE_LOG_CLEANING_EXTRACT_FOLDERS", resourceCulture);
            }
        }
        
        public static string STE_LOG_CLEANING_GPACK_FOLDERS {
            get {
                return ResourceManager.GetString("STE_LOG_CLEANING_GPACK_FOLDERS", resourceCulture);
            }
        }
        
        public static string STE_LOG_CLEANING_OLD_GPACK {
            get {
                return ResourceManager.GetString("STE_LOG_CLEANING_OLD_GPACK", resourceCulture);
            }
        }
        
        public static string STE_LOG_CLEANUP_ONLINE_GPACK_FOLDER {
            get {
                return ResourceManager.GetString("STE_LOG_CLEANUP_ONLINE_GPACK_FOLDER", resourceCulture);
            }
        }
        
        public static string STE_LOG_CLEARED_LIST_SERVER {
            get {
                return ResourceManager.GetString("STE_LOG_CLEARED_LIST_SERVER", resourceCulture);
            }
        }
        
        public static string STE_LOG_CLOSE_UPDATE_APPLICATION_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_CLOSE_UPDATE_APPLICATION_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LOG_COLLECTION_POLICY_FOUND_IN_PARAMETERS {
            get {
                return ResourceManager.GetString("STE_LOG_COLLECTION_POLICY_FOUND_IN_PARAMETERS", resourceCulture);
            }
        }
        
        public static string STE_LOG_COLLECTION_POLICY_SERVER_ADMIN_REST {
            get {
                return ResourceManager.GetString("STE_LOG_COLLECTION_POLICY_SERVER_ADMIN_REST", resourceCulture);
            }
        }
        
        public static string STE_LOG_COLLECTION_POLICY_UNKNOWN_FOUND_IN_PARAMETERS {
            get {
                return ResourceManager.GetString("STE_LOG_COLLECTION_POLICY_UNKNOWN_FOUND_IN_PARAMETERS", resourceCulture);
            }
        }
        
        public static string STE_LOG_COLLECTION_POLICY_VALUE {
            get {
                return ResourceManager.GetString("STE_LOG_COLLECTION_POLICY_VALUE", resourceCulture);
            }
        }
        
        public static string STE_LOG_COMMUNICATION_REST_INTERRUPTED {
            get {
                return ResourceManager.GetString("STE_LOG_COMMUNICATION_REST_INTERRUPTED", resourceCulture);
            }
        }
        
        public static string STE_LOG_CONFIG_TOOL_CREDENTIA_SERVER_ADMIN_CONNECTION_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_CONFIG_TOOL_CREDENTIA_SERVER_ADMIN_CONNECTION_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LOG_CONFIG_TOOL_CREDENTIALS_ARE_NOT_VALID {
            get {
                return ResourceManager.GetString("STE_LOG_CONFIG_TOOL_CREDENTIALS_ARE_NOT_VALID", resourceCulture);
            }
        }
        
        public static string STE_LOG_CONFIG_TOOL_CREDENTIALS_SYSTEM_INFO_EMPTY {
            get {
                return ResourceManager.GetString("STE_LOG_CONFIG_TOOL_CREDENTIALS_SYSTEM_INFO_EMPTY", resourceCulture);
            }
        }
        
        public static string STE_LOG_CONFIGURING_LOGS {
            get {
                return ResourceManager.GetString("STE_LOG_CONFIGURING_LOGS", resourceCulture);
            }
        }
        
        public static string STE_LOG_CONFIGURING_MASTER_GUS {
            get {
                return ResourceManager.GetString("STE_LOG_CONFIGURING_MASTER_GUS", resourceCulture);
            }
        }
        
        public static string STE_LOG_CONFIRMING_STATE_WITH_MASTER {
            get {
                return ResourceManager.GetString("STE_LOG_CONFIRMING_STATE_WITH_MASTER", resourceCulture);
            }
        }
        
        public static string STE_LOG_CONTINUE_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_LOG_CONTINUE_INSTALLATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_CONTINUING_INSTALLATION_OF_ITEM {
            get {
                return ResourceManager.GetString("STE_LOG_CONTINUING_INSTALLATION_OF_ITEM", resourceCulture);
            }
        }
        
        public static string STE_LOG_COULD_NOT_CONTACT_MASTER_GUS {
            get {
                return ResourceManager.GetString("STE_LOG_COULD_NOT_CONTACT_MASTER_GUS", resourceCulture);
            }
        }
        
        public static string STE_LOG_COULD_NOT_GET_COLLECTION_POLICY {
            get {
                return ResourceManager.GetString("STE_LOG_COULD_NOT_GET_COLLECTION_POLICY", resourceCulture);
            }
        }
        
        public static string STE_LOG_COULD_NOT_GET_SYSTEM_INFO {
            get {
                return ResourceManager.GetString("STE_LOG_COULD_NOT_GET_SYSTEM_INFO", resourceCulture);
            }
        }
        
        public static string STE_LOG_COULD_NOT_MOVE_FILE_FROM {
            get {
                return ResourceManager.GetString("STE_LOG_COULD_NOT_MOVE_FILE_FROM", resourceCulture);
            }
        }
        
        public static string STE_LOG_COULD_NOT_REFRESH_COLLECTION_POLICY {
            get {
                return ResourceManager.GetString("STE_LOG_COULD_NOT_REFRESH_COLLECTION_POLICY", resourceCulture);
            }
        }
        
        public static string STE_LOG_COULD_NOT_UNSET_MASTER_GUS {
            get {
                return ResourceManager.GetString("STE_LOG_COULD_NOT_UNSET_MASTER_GUS", resourceCulture);
            }
        }
        
        public static string STE_LOG_CPACK_SPECIFIC_VALIDATION {
            get {
                return ResourceManager.GetString("STE_LOG_CPACK_SPECIFIC_VALIDATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_CPACK_VALIDATION {
            get {
                return ResourceManager.GetString("STE_LOG_CPACK_VALIDATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_DATABASE_AUTO_BACKUP_SETTING_DISABLED {
            get {
                return ResourceManager.GetString("STE_LOG_DATABASE_AUTO_BACKUP_SETTING_DISABLED", resourceCulture);
            }
        }
        
        public static string STE_LOG_DATABASE_SERVICE_MANAGER {
            get {
                return ResourceManager.GetString("STE_LOG_DATABASE_SERVICE_MANAGER", resourceCulture);
            }
        }
        
        public static string STE_LOG_DECRYPT_METHOD_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_LOG_DECRYPT_METHOD_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string STE_LOG_DELAYING_MAINTENANCE {
            get {
                return ResourceManager.GetString("STE_LOG_DELAYING_MAINTENANCE", resourceCulture);
            }
        }
        
        public static string STE_LOG_DELAYING_MAINTENANCE_FOR {
            get {
                return ResourceManager.GetString("STE_LOG_DELAYING_MAINTENANCE_FOR", resourceCulture);
            }
        }
        
        public static string STE_LOG_DELETE_GPACK_FOLDER_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_DELETE_GPACK_FOLDER_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LOG_DELETED_DUPLICATE_UNREACHABLE_WORKSTATION {
            get {
                return ResourceManager.GetString("STE_LOG_DELETED_DUPLICATE_UNREACHABLE_WORKSTATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_DELETED_UNREACHABLE_WORKSTATION {
            get {
                return ResourceManager.GetString("STE_LOG_DELETED_UNREACHABLE_WORKSTATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_DELETED_WORKSTATION {
            get {
                return ResourceManager.GetString("STE_LOG_DELETED_WORKSTATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_DELETING_FROM_FOLDER_FILE {
            get {
                return ResourceManager.GetString("STE_LOG_DELETING_FROM_FOLDER_FILE", resourceCulture);
            }
        }
        
        public static string STE_LOG_DELETING_GPACK_FOLDER {
            get {
                return ResourceManager.GetString("STE_LOG_DELETING_GPACK_FOLDER", resourceCulture);
            }
        }
        
        public static string STE_LOG_DELETING_GPACK_FOLDER_NAME {
            get {
                return ResourceManager.GetString("STE_LOG_DELETING_GPACK_FOLDER_NAME", resourceCulture);
            }
        }
        
        public static string STE_LOG_DELETING_INSTALLATION_INFORMATION {
            get {
                return ResourceManager.GetString("STE_LOG_DELETING_INSTALLATION_INFORMATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_DESERIALIZE_LICENSE_FILE {
            get {
                return ResourceManager.GetString("STE_LOG_DESERIALIZE_LICENSE_FILE", resourceCulture);
            }
        }
        
        public static string STE_LOG_DID_NOT_REFRESH_LICENSE {
            get {
                return ResourceManager.GetString("STE_LOG_DID_NOT_REFRESH_LICENSE", resourceCulture);
            }
        }
        
        public static string STE_LOG_DIRECTORY_RESPONDING_STATE {
            get {
                return ResourceManager.GetString("STE_LOG_DIRECTORY_RESPONDING_STATE", resourceCulture);
            }
        }
        
        public static string STE_LOG_DISABLING_INTERNET {
            get {
                return ResourceManager.GetString("STE_LOG_DISABLING_INTERNET", resourceCulture);
            }
        }
        
        public static string STE_LOG_DISK_SPACE_VALIDATION_FAILED_NO_DIAGNOSTIC {
            get {
                return ResourceManager.GetString("STE_LOG_DISK_SPACE_VALIDATION_FAILED_NO_DIAGNOSTIC", resourceCulture);
            }
        }
        
        public static string STE_LOG_DISPLAY_CHECK_FOR_UPDATES {
            get {
                return ResourceManager.GetString("STE_LOG_DISPLAY_CHECK_FOR_UPDATES", resourceCulture);
            }
        }
        
        public static string STE_LOG_DISPOSING_MAIN_SIGNALR_CONNECTION {
            get {
                return ResourceManager.GetString("STE_LOG_DISPOSING_MAIN_SIGNALR_CONNECTION", resourceCulture);
            }
        }
        
        public static string STE_LOG_DOWNLOAD_AUTOMATIC_SKIPPED {
            get {
                return ResourceManager.GetString("STE_LOG_DOWNLOAD_AUTOMATIC_SKIPPED", resourceCulture);
            }
        }
        
        public static string STE_LOG_DOWNLOAD_CENTER_ENDPOINT_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_DOWNLOAD_CENTER_ENDPOINT_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LOG_DOWNLOAD_FAILED_CANCELLING {
            get {
                return ResourceManager.GetString("STE_LOG_DOWNLOAD_FAILED_CANCELLING", resourceCulture);
            }
        }
        
        public static string STE_LOG_DOWNLOAD_FROM_PEER_RESULT {
            get {
                return ResourceManager.GetString("STE_LOG_DOWNLOAD_FROM_PEER_RESULT", resourceCulture);
            }
        }
        
        public static string STE_LOG_DOWNLOAD_INVALID_FILE_SIZE {
            get {
                return ResourceManager.GetString("STE_LOG_DOWNLOAD_INVALID_FILE_SIZE", resourceCulture);
            }
        }
        
        public static string STE_LOG_DOWNLOAD_IS_SUSPENDED {
            get {
                return ResourceManager.GetString("STE_LOG_DOWNLOAD_IS_SUSPENDED", resourceCulture);
            }
        }
        
        public static string STE_LOG_DOWNLOAD_RESUME_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_DOWNLOAD_RESUME_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LOG_DOWNLOAD_SKIPPED_NOT_INSTALLABLE {
            get {
                return ResourceManager.GetString("STE_LOG_DOWNLOAD_SKIPPED_NOT_INSTALLABLE", resourceCulture);
            }
        }
        
        public static string STE_LOG_DOWNLOADING_FOR_PEER_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_DOWNLOADING_FOR_PEER_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LOG_DOWNLOADING_GPACK {
            get {
                return ResourceManager.GetString("STE_LOG_DOWNLOADING_GPACK", resourceCulture);
            }
        }
        
        public static string STE_LOG_DOWNLOADING_WITH_STREAM {
            get {
                return ResourceManager.GetString("STE_LOG_DOWNLOADING_WITH_STREAM", resourceCulture);
            }
        }
        
        public static string STE_LOG_EARLIER_VERSION {
            get {
                return ResourceManager.GetString("STE_LOG_EARLIER_VERSION", resourceCulture);
            }
        }
        
        public static string STE_LOG_ENABLING_INTERNET {
            get {
                return ResourceManager.GetString("STE_LOG_ENABLING_INTERNET", resourceCulture);
            }
        }
        
        public static string STE_LOG_END_CLONING_ALL_MACHINE {
            get {
                return ResourceManager.GetString("STE_LOG_END_CLONING_ALL_MACHINE", resourceCulture);
            }
        }
        
        public static string STE_LOG_END_INSTALLATION_RESULT {
            get {
                return ResourceManager.GetString("STE_LOG_END_INSTALLATION_RESULT", resourceCulture);
            }
        }
        
        public static string STE_LOG_END_REFRESH_PRODCUTS {
            get {
                return ResourceManager.GetString("STE_LOG_END_REFRESH_PRODCUTS", resourceCulture);
            }
        }
        
        public static string STE_LOG_END_REFRESH_PRODUCTS_FOR {
            get {
                return ResourceManager.GetString("STE_LOG_END_REFRESH_PRODUCTS_FOR", resourceCulture);
            }
        }
        
        public static string STE_LOG_END_REGISTERING_PROXIES {
            get {
                return ResourceManager.GetString("STE_LOG_END_REGISTERING_PROXIES", resourceCulture);
            }
        }
        
        public static string STE_LOG_END_REGISTERING_PROXIES_WORKSTATIONS {
            get {
                return ResourceManager.GetString("STE_LOG_END_REGISTERING_PROXIES_WORKSTATIONS", resourceCulture);
            }
        }
        
        public static string STE_LOG_END_REQUESTS_PRODUCTS {
            get {
                return ResourceManager.GetString("STE_LOG_END_REQUESTS_PRODUCTS", resourceCulture);
            }
        }
        
        public static string STE_LOG_END_REQUESTS_STATES {
            get {
                return ResourceManager.GetString("STE_LOG_END_REQUESTS_STATES", resourceCulture);
            }
        }
        
        public static string STE_LOG_END_SET_CONFIGURATION {
            get {
                return ResourceManager.GetString("STE_LOG_END_SET_CONFIGURATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_END_STATES_ALL {
            get {
                return ResourceManager.GetString("STE_LOG_END_STATES_ALL", resourceCulture);
            }
        }
        
        public static string STE_LOG_END_STATES_OF {
            get {
                return ResourceManager.GetString("STE_LOG_END_STATES_OF", resourceCulture);
            }
        }
        
        public static string STE_LOG_ENDING_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_LOG_ENDING_INSTALLATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_AUTO_ENROLL {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_AUTO_ENROLL", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_AUTO_ONLINE_CHECK {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_AUTO_ONLINE_CHECK", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_DELETING_PREVIOUS_INSTALLATION_LOGS {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_DELETING_PREVIOUS_INSTALLATION_LOGS", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_DETECTED_WHILE_EXECUTING_MAINTENANCE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_DETECTED_WHILE_EXECUTING_MAINTENANCE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_DIAGNOSTIC_REPORT {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_DIAGNOSTIC_REPORT", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_DISPOSING_SIGNAL_R_PROXY {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_DISPOSING_SIGNAL_R_PROXY", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_DURING_CHECK_FOR_UPDATES_BACKGROUND {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_DURING_CHECK_FOR_UPDATES_BACKGROUND", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_DURING_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_DURING_INSTALLATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_DURING_UPDATE_OF_GUS {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_DURING_UPDATE_OF_GUS", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_LANTEDOR_HTTPS_CERTIFICATE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_LANTEDOR_HTTPS_CERTIFICATE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_LANTEDOR_SC_MAIN_DIRECTORY {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_LANTEDOR_SC_MAIN_DIRECTORY", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_GET_LOCAL_RECOMMENDED_FIRMWARE_REPORT {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_GET_LOCAL_RECOMMENDED_FIRMWARE_REPORT", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_GET_RECOMMENDED_FIRMWARE_REPORT {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_GET_RECOMMENDED_FIRMWARE_REPORT", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_INSTALLATION_REQUEST_FROM {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_INSTALLATION_REQUEST_FROM", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_INVENTORY_REPORT {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_INVENTORY_REPORT", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_IS_RECOMMENDED_FIRMWARE_REPORT_NEEDED {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_IS_RECOMMENDED_FIRMWARE_REPORT_NEEDED", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_MACHINE_REPORT {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_MACHINE_REPORT", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_OBTAINING_UPDATES {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_OBTAINING_UPDATES", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_OCCURRED_EXTRACING_GPACK {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_OCCURRED_EXTRACING_GPACK", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_ON_DIRECTORY {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_ON_DIRECTORY", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_PARSING_RESULT {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_PARSING_RESULT", resourceCulture);
            }
        }
    }
}
