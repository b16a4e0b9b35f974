namespace TelroTo.Common.Resources {
    public partial class CommonResources {
        
        public static string STE_LOG_MAIN_SIGNALR_CONNECTION_STATE_CHANGE {
            get {
                return ResourceManager.GetString("STE_LOG_MAIN_SIGNALR_CONNECTION_STATE_CHANGE", resourceCulture);
            }
        }
        
        public static string STE_LOG_MAINTENANCE_C_OMPLETED_ON_MASTER_GUS {
            get {
                return ResourceManager.GetString("STE_LOG_MAINTENANCE_C_OMPLETED_ON_MASTER_GUS", resourceCulture);
            }
        }
        
        public static string STE_LOG_MAINTENANCE_SCHEDULE_COULD_NOT_BE_DELAYED {
            get {
                return ResourceManager.GetString("STE_LOG_MAINTENANCE_SCHEDULE_COULD_NOT_BE_DELAYED", resourceCulture);
            }
        }
        
        public static string STE_LOG_MAINTENANCE_SCHEDULE_COULD_NOT_BE_SET {
            get {
                return ResourceManager.GetString("STE_LOG_MAINTENANCE_SCHEDULE_COULD_NOT_BE_SET", resourceCulture);
            }
        }
        
        public static string STE_LOG_MAINTENANCE_STOPPED_INVALID_MODE {
            get {
                return ResourceManager.GetString("STE_LOG_MAINTENANCE_STOPPED_INVALID_MODE", resourceCulture);
            }
        }
        
        public static string STE_LOG_MAINTENANCE_TIMED_OUT {
            get {
                return ResourceManager.GetString("STE_LOG_MAINTENANCE_TIMED_OUT", resourceCulture);
            }
        }
        
        public static string STE_LOG_MAINTENANT_IS_COMPLETED {
            get {
                return ResourceManager.GetString("STE_LOG_MAINTENANT_IS_COMPLETED", resourceCulture);
            }
        }
        
        public static string STE_LOG_MISSING_DISK_SPACE_DETECTED {
            get {
                return ResourceManager.GetString("STE_LOG_MISSING_DISK_SPACE_DETECTED", resourceCulture);
            }
        }
        
        public static string STE_LOG_MISSING_DISK_SPACE_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_LOG_MISSING_DISK_SPACE_INSTALLATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_MISSING_INFO_UNINSTALL {
            get {
                return ResourceManager.GetString("STE_LOG_MISSING_INFO_UNINSTALL", resourceCulture);
            }
        }
        
        public static string STE_LOG_MODIFIED_SCHEDULE {
            get {
                return ResourceManager.GetString("STE_LOG_MODIFIED_SCHEDULE", resourceCulture);
            }
        }
        
        public static string STE_LOG_MOVE_LOGS_FOLDER {
            get {
                return ResourceManager.GetString("STE_LOG_MOVE_LOGS_FOLDER", resourceCulture);
            }
        }
        
        public static string STE_LOG_MOVING_LOG_FILES_FROM {
            get {
                return ResourceManager.GetString("STE_LOG_MOVING_LOG_FILES_FROM", resourceCulture);
            }
        }
        
        public static string STE_LOG_MSI_LOGS_END {
            get {
                return ResourceManager.GetString("STE_LOG_MSI_LOGS_END", resourceCulture);
            }
        }
        
        public static string STE_LOG_MSI_LOGS_RETRIEVED_FROM {
            get {
                return ResourceManager.GetString("STE_LOG_MSI_LOGS_RETRIEVED_FROM", resourceCulture);
            }
        }
        
        public static string STE_LOG_MSI_LOGS_START {
            get {
                return ResourceManager.GetString("STE_LOG_MSI_LOGS_START", resourceCulture);
            }
        }
        
        public static string STE_LOG_NET_FRAMEWORK_NOT_UP_TO_DATE {
            get {
                return ResourceManager.GetString("STE_LOG_NET_FRAMEWORK_NOT_UP_TO_DATE", resourceCulture);
            }
        }
        
        public static string STE_LOG_NEW_PROXY_SERVER {
            get {
                return ResourceManager.GetString("STE_LOG_NEW_PROXY_SERVER", resourceCulture);
            }
        }
        
        public static string STE_LOG_NO_APPLICABLE_ITEMS_IN_GPACK {
            get {
                return ResourceManager.GetString("STE_LOG_NO_APPLICABLE_ITEMS_IN_GPACK", resourceCulture);
            }
        }
        
        public static string STE_LOG_NO_CLIENT_CERTIFICATE_ATTACHED {
            get {
                return ResourceManager.GetString("STE_LOG_NO_CLIENT_CERTIFICATE_ATTACHED", resourceCulture);
            }
        }
        
        public static string STE_LOG_NO_DOWNLOAD_PROGRESS_RECEIVED {
            get {
                return ResourceManager.GetString("STE_LOG_NO_DOWNLOAD_PROGRESS_RECEIVED", resourceCulture);
            }
        }
        
        public static string STE_LOG_NO_ERROR_ON_DIRECTORY {
            get {
                return ResourceManager.GetString("STE_LOG_NO_ERROR_ON_DIRECTORY", resourceCulture);
            }
        }
        
        public static string STE_LOG_NO_GUS_ID_ATTACHED {
            get {
                return ResourceManager.GetString("STE_LOG_NO_GUS_ID_ATTACHED", resourceCulture);
            }
        }
        
        public static string STE_LOG_NO_UPDATES_RETURNED_SC_MODE_NOT_COMPACT {
            get {
                return ResourceManager.GetString("STE_LOG_NO_UPDATES_RETURNED_SC_MODE_NOT_COMPACT", resourceCulture);
            }
        }
        
        public static string STE_LOG_NOTIFICATION_MESSAGE {
            get {
                return ResourceManager.GetString("STE_LOG_NOTIFICATION_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ONLINE_CHECK_SELF_UPDATE_BLOCKED {
            get {
                return ResourceManager.GetString("STE_LOG_ONLINE_CHECK_SELF_UPDATE_BLOCKED", resourceCulture);
            }
        }
        
        public static string STE_LOG_PERSISTING_ADDITIONNAL_INFO {
            get {
                return ResourceManager.GetString("STE_LOG_PERSISTING_ADDITIONNAL_INFO", resourceCulture);
            }
        }
        
        public static string STE_LOG_PERSISTING_INSTALLATION_INFORMATION {
            get {
                return ResourceManager.GetString("STE_LOG_PERSISTING_INSTALLATION_INFORMATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_PORT_NUMBER_STATE {
            get {
                return ResourceManager.GetString("STE_LOG_PORT_NUMBER_STATE", resourceCulture);
            }
        }
        
        public static string STE_LOG_POST_INSTALLATION_STEPS_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_POST_INSTALLATION_STEPS_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LOG_PREREQUISITE_NO_SUB_ITEM {
            get {
                return ResourceManager.GetString("STE_LOG_PREREQUISITE_NO_SUB_ITEM", resourceCulture);
            }
        }
        
        public static string STE_LOG_PREREQUISITE_TYPE_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("STE_LOG_PREREQUISITE_TYPE_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        public static string STE_LOG_PROCESS_NAME_EMPTY {
            get {
                return ResourceManager.GetString("STE_LOG_PROCESS_NAME_EMPTY", resourceCulture);
            }
        }
        
        public static string STE_LOG_PUSHING_NEW_LICENSE {
            get {
                return ResourceManager.GetString("STE_LOG_PUSHING_NEW_LICENSE", resourceCulture);
            }
        }
        
        public static string STE_LOG_QUEUING_CANCEL {
            get {
                return ResourceManager.GetString("STE_LOG_QUEUING_CANCEL", resourceCulture);
            }
        }
        
        public static string STE_LOG_QUEUING_START {
            get {
                return ResourceManager.GetString("STE_LOG_QUEUING_START", resourceCulture);
            }
        }
        
        public static string STE_LOG_REBBOT_REQURED_FLAG {
            get {
                return ResourceManager.GetString("STE_LOG_REBBOT_REQURED_FLAG", resourceCulture);
            }
        }
        
        public static string STE_LOG_RECEIVED_SC_INSTALLATION_ERROR {
            get {
                return ResourceManager.GetString("STE_LOG_RECEIVED_SC_INSTALLATION_ERROR", resourceCulture);
            }
        }
        
        public static string STE_LOG_RECOMMENDED_FIRMWARE_DISABLED {
            get {
                return ResourceManager.GetString("STE_LOG_RECOMMENDED_FIRMWARE_DISABLED", resourceCulture);
            }
        }
        
        public static string STE_LOG_REFRESH_DIAGNOSTICS {
            get {
                return ResourceManager.GetString("STE_LOG_REFRESH_DIAGNOSTICS", resourceCulture);
            }
        }
        
        public static string STE_LOG_REFRESHING_LICENSE {
            get {
                return ResourceManager.GetString("STE_LOG_REFRESHING_LICENSE", resourceCulture);
            }
        }
        
        public static string STE_LOG_REFRESHING_LICENSE_BASE_ADDRESS {
            get {
                return ResourceManager.GetString("STE_LOG_REFRESHING_LICENSE_BASE_ADDRESS", resourceCulture);
            }
        }
        
        public static string STE_LOG_REFRESHING_ONLINE_TOKEN {
            get {
                return ResourceManager.GetString("STE_LOG_REFRESHING_ONLINE_TOKEN", resourceCulture);
            }
        }
        
        public static string STE_LOG_REFRESHING_SC_INFO {
            get {
                return ResourceManager.GetString("STE_LOG_REFRESHING_SC_INFO", resourceCulture);
            }
        }
        
        public static string STE_LOG_REFRESHING_SYSTEM_ID_AND_COLLECTION {
            get {
                return ResourceManager.GetString("STE_LOG_REFRESHING_SYSTEM_ID_AND_COLLECTION", resourceCulture);
            }
        }
        
        public static string STE_LOG_REFRESHING_SYSTEM_ID_WITH_REST {
            get {
                return ResourceManager.GetString("STE_LOG_REFRESHING_SYSTEM_ID_WITH_REST", resourceCulture);
            }
        }
        
        public static string STE_LOG_REFRESHING_TOKEN {
            get {
                return ResourceManager.GetString("STE_LOG_REFRESHING_TOKEN", resourceCulture);
            }
        }
        
        public static string STE_LOG_REGISTERED_NEW_PROXY {
            get {
                return ResourceManager.GetString("STE_LOG_REGISTERED_NEW_PROXY", resourceCulture);
            }
        }
        
        public static string STE_LOG_REMOVING_ALREADY_MASTER {
            get {
                return ResourceManager.GetString("STE_LOG_REMOVING_ALREADY_MASTER", resourceCulture);
            }
        }
        
        public static string STE_LOG_REMOVING_DUPLICATION_UNREACHABLE_WORKSTATION {
            get {
                return ResourceManager.GetString("STE_LOG_REMOVING_DUPLICATION_UNREACHABLE_WORKSTATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_REMOVING_DUPLICATION_WORKSTATION {
            get {
                return ResourceManager.GetString("STE_LOG_REMOVING_DUPLICATION_WORKSTATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_REMOVING_INVALID_CERTIFICATE {
            get {
                return ResourceManager.GetString("STE_LOG_REMOVING_INVALID_CERTIFICATE", resourceCulture);
            }
        }
        
        public static string STE_LOG_REMOVING_MASTER {
            get {
                return ResourceManager.GetString("STE_LOG_REMOVING_MASTER", resourceCulture);
            }
        }
        
        public static string STE_LOG_REMOVING_NOT_SET_MASTER {
            get {
                return ResourceManager.GetString("STE_LOG_REMOVING_NOT_SET_MASTER", resourceCulture);
            }
        }
        
        public static string STE_LOG_REMOVING_SERVER_UNIQUE_IDENTIFIER {
            get {
                return ResourceManager.GetString("STE_LOG_REMOVING_SERVER_UNIQUE_IDENTIFIER", resourceCulture);
            }
        }
        
        public static string STE_LOG_REQUEST_UPDATER_SERVICE_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_LOG_REQUEST_UPDATER_SERVICE_INSTALLATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_REQUESTING_A_SYSTEM_RESTART {
            get {
                return ResourceManager.GetString("STE_LOG_REQUESTING_A_SYSTEM_RESTART", resourceCulture);
            }
        }
        
        public static string STE_LOG_REQUESTING_LICENSE_BASE_ADDRESS {
            get {
                return ResourceManager.GetString("STE_LOG_REQUESTING_LICENSE_BASE_ADDRESS", resourceCulture);
            }
        }
        
        public static string STE_LOG_REQUESTING_MAINTENANCE {
            get {
                return ResourceManager.GetString("STE_LOG_REQUESTING_MAINTENANCE", resourceCulture);
            }
        }
        
        public static string STE_LOG_REQUESTING_NEW_TOKEN {
            get {
                return ResourceManager.GetString("STE_LOG_REQUESTING_NEW_TOKEN", resourceCulture);
            }
        }
        
        public static string STE_LOG_RESOLVING_SC_SYSTEM_INFO_MANAGER {
            get {
                return ResourceManager.GetString("STE_LOG_RESOLVING_SC_SYSTEM_INFO_MANAGER", resourceCulture);
            }
        }
        
        public static string STE_LOG_RESTART_NET_FRAMEWORK_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_LOG_RESTART_NET_FRAMEWORK_INSTALLATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_RESTART_SYSTEM_TERMINATED_EXIT_CODE {
            get {
                return ResourceManager.GetString("STE_LOG_RESTART_SYSTEM_TERMINATED_EXIT_CODE", resourceCulture);
            }
        }
        
        public static string STE_LOG_RESTART_WEB_API {
            get {
                return ResourceManager.GetString("STE_LOG_RESTART_WEB_API", resourceCulture);
            }
        }
        
        public static string STE_LOG_RESUME_GPACK_DOWNLOAD {
            get {
                return ResourceManager.GetString("STE_LOG_RESUME_GPACK_DOWNLOAD", resourceCulture);
            }
        }
        
        public static string STE_LOG_RESUME_INSTALLATION_REQUIRES_REBOOT {
            get {
                return ResourceManager.GetString("STE_LOG_RESUME_INSTALLATION_REQUIRES_REBOOT", resourceCulture);
            }
        }
        
        public static string STE_LOG_RESUME_INSTALLATION_SUCCESS {
            get {
                return ResourceManager.GetString("STE_LOG_RESUME_INSTALLATION_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_LOG_RESUME_INSTALLATION_VALIDATION {
            get {
                return ResourceManager.GetString("STE_LOG_RESUME_INSTALLATION_VALIDATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_RESUME_PEER_GPACK_DOWNLOAD {
            get {
                return ResourceManager.GetString("STE_LOG_RESUME_PEER_GPACK_DOWNLOAD", resourceCulture);
            }
        }
        
        public static string STE_LOG_RESUMED_DOWNLOAD {
            get {
                return ResourceManager.GetString("STE_LOG_RESUMED_DOWNLOAD", resourceCulture);
            }
        }
        
        public static string STE_LOG_RESUMED_DOWNLOAD_COMPLETED {
            get {
                return ResourceManager.GetString("STE_LOG_RESUMED_DOWNLOAD_COMPLETED", resourceCulture);
            }
        }
        
        public static string STE_LOG_RESUMING_INSTALLATION_ITEM {
            get {
                return ResourceManager.GetString("STE_LOG_RESUMING_INSTALLATION_ITEM", resourceCulture);
            }
        }
        
        public static string STE_LOG_RETRIEVED_LICENSE_INVALID {
            get {
                return ResourceManager.GetString("STE_LOG_RETRIEVED_LICENSE_INVALID", resourceCulture);
            }
        }
        
        public static string STE_LOG_RETRIEVED_PERSISTED_INSTALLATION_REQUEST {
            get {
                return ResourceManager.GetString("STE_LOG_RETRIEVED_PERSISTED_INSTALLATION_REQUEST", resourceCulture);
            }
        }
        
        public static string STE_LOG_RETURNING_GUS_INSTALLER_OPTIONS {
            get {
                return ResourceManager.GetString("STE_LOG_RETURNING_GUS_INSTALLER_OPTIONS", resourceCulture);
            }
        }
        
        public static string STE_LOG_RETURNING_SC_INSTALLER_OPTIONS {
            get {
                return ResourceManager.GetString("STE_LOG_RETURNING_SC_INSTALLER_OPTIONS", resourceCulture);
            }
        }
        
        public static string STE_LOG_RUN_BACKGROUND_ACTIONS {
            get {
                return ResourceManager.GetString("STE_LOG_RUN_BACKGROUND_ACTIONS", resourceCulture);
            }
        }
        
        public static string STE_LOG_RUNNING_STARTUP_OPERATIONS {
            get {
                return ResourceManager.GetString("STE_LOG_RUNNING_STARTUP_OPERATIONS", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_CONFIG_DATABASE_SERVER_MISSING {
            get {
                return ResourceManager.GetString("STE_LOG_SC_CONFIG_DATABASE_SERVER_MISSING", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_CONFIG_LEGACY_PORT {
            get {
                return ResourceManager.GetString("STE_LOG_SC_CONFIG_LEGACY_PORT", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_CONFIG_LEGACY_PORT_CANNOT_OBTAINED {
            get {
                return ResourceManager.GetString("STE_LOG_SC_CONFIG_LEGACY_PORT_CANNOT_OBTAINED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_CONFIG_LEGACY_PORT_NOT_OBTAINED {
            get {
                return ResourceManager.GetString("STE_LOG_SC_CONFIG_LEGACY_PORT_NOT_OBTAINED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_CONFIG_MAIN_SERVER_ENDPOINT {
            get {
                return ResourceManager.GetString("STE_LOG_SC_CONFIG_MAIN_SERVER_ENDPOINT", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_CONFIG_MAIN_SERVER_ENDPOINT_MISSING {
            get {
                return ResourceManager.GetString("STE_LOG_SC_CONFIG_MAIN_SERVER_ENDPOINT_MISSING", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_CONFIG_NOT_PREDEVED {
            get {
                return ResourceManager.GetString("STE_LOG_SC_CONFIG_NOT_PREDEVED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_CONFIG_SERVER_ADMIN_PORT_MISSING {
            get {
                return ResourceManager.GetString("STE_LOG_SC_CONFIG_SERVER_ADMIN_PORT_MISSING", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_CONFIG_UNEXPECTED_VALUES {
            get {
                return ResourceManager.GetString("STE_LOG_SC_CONFIG_UNEXPECTED_VALUES", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_CONFIG_VALID {
            get {
                return ResourceManager.GetString("STE_LOG_SC_CONFIG_VALID", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_CONFIG_VALID_DATABASE {
            get {
                return ResourceManager.GetString("STE_LOG_SC_CONFIG_VALID_DATABASE", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_CONFIG_VALIDATION_ENDED {
            get {
                return ResourceManager.GetString("STE_LOG_SC_CONFIG_VALIDATION_ENDED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_CONFIG_WEBSERVER_PORT {
            get {
                return ResourceManager.GetString("STE_LOG_SC_CONFIG_WEBSERVER_PORT", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_CONFIG_WEBSERVER_PORT_MISSING {
            get {
                return ResourceManager.GetString("STE_LOG_SC_CONFIG_WEBSERVER_PORT_MISSING", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_CONFIGURATION_VALID {
            get {
                return ResourceManager.GetString("STE_LOG_SC_CONFIGURATION_VALID", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_INSTALLATION_CHANGE_COLLECTION_POLICY {
            get {
                return ResourceManager.GetString("STE_LOG_SC_INSTALLATION_CHANGE_COLLECTION_POLICY", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_INSTALLATION_CHANGE_DISABLE_BACKGROUND_CHECK {
            get {
                return ResourceManager.GetString("STE_LOG_SC_INSTALLATION_CHANGE_DISABLE_BACKGROUND_CHECK", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_INSTALLATION_ERROR_CODE_RECEIVED {
            get {
                return ResourceManager.GetString("STE_LOG_SC_INSTALLATION_ERROR_CODE_RECEIVED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_INSTALLATION_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_SC_INSTALLATION_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_INSTALLATION_INVALID_COLLECTION_POLICY {
            get {
                return ResourceManager.GetString("STE_LOG_SC_INSTALLATION_INVALID_COLLECTION_POLICY", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_MAIN_SERVER_DETECTED {
            get {
                return ResourceManager.GetString("STE_LOG_SC_MAIN_SERVER_DETECTED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_MAIN_SERVER_NOT_DETECTED {
            get {
                return ResourceManager.GetString("STE_LOG_SC_MAIN_SERVER_NOT_DETECTED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_NO_UPDATE_DETECTED {
            get {
                return ResourceManager.GetString("STE_LOG_SC_NO_UPDATE_DETECTED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_PRODUCT_IS_NOW_CONFIGURED {
            get {
                return ResourceManager.GetString("STE_LOG_SC_PRODUCT_IS_NOW_CONFIGURED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_SERVERADMIN_PORT {
            get {
                return ResourceManager.GetString("STE_LOG_SC_SERVERADMIN_PORT", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_UPDATE_DETECTED {
            get {
                return ResourceManager.GetString("STE_LOG_SC_UPDATE_DETECTED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_UPDATE_DETECTION_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_SC_UPDATE_DETECTION_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SC_UPDATE_NOT_APPLICABLE {
            get {
                return ResourceManager.GetString("STE_LOG_SC_UPDATE_NOT_APPLICABLE", resourceCulture);
            }
        }
        
        public static string STE_LOG_SCHEDULED_UPDATE {
            get {
                return ResourceManager.GetString("STE_LOG_SCHEDULED_UPDATE", resourceCulture);
            }
        }
        
        public static string STE_LOG_SECURITY_CENTER_LICENSE_NOT_REFRESHED {
            get {
                return ResourceManager.GetString("STE_LOG_SECURITY_CENTER_LICENSE_NOT_REFRESHED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SELF_UPDATE_NO_SHELL {
            get {
                return ResourceManager.GetString("STE_LOG_SELF_UPDATE_NO_SHELL", resourceCulture);
            }
        }
        
        public static string STE_LOG_SELF_UPDATE_VALIDATION_ALLOWED {
            get {
                return ResourceManager.GetString("STE_LOG_SELF_UPDATE_VALIDATION_ALLOWED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SELF_UPDATE_VALIDATION_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_SELF_UPDATE_VALIDATION_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SELF_UPDATE_VALIDATION_REFUSED {
            get {
                return ResourceManager.GetString("STE_LOG_SELF_UPDATE_VALIDATION_REFUSED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SELF_UPDATER_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_SELF_UPDATER_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SENDING_REQUEST_TO_MAIN {
            get {
                return ResourceManager.GetString("STE_LOG_SENDING_REQUEST_TO_MAIN", resourceCulture);
            }
        }
        
        public static string STE_LOG_SERVER_ADMIN_INFORMATION_INVALID {
            get {
                return ResourceManager.GetString("STE_LOG_SERVER_ADMIN_INFORMATION_INVALID", resourceCulture);
            }
        }
        
        public static string STE_LOG_SERVER_ADMIN_NOT_RESPONDING_RESTARTING_LANTEDOR_SERVER {
            get {
                return ResourceManager.GetString("STE_LOG_SERVER_ADMIN_NOT_RESPONDING_RESTARTING_LANTEDOR_SERVER", resourceCulture);
            }
        }
        
        public static string STE_LOG_SERVER_ADMIN_RESPONDING_STATE {
            get {
                return ResourceManager.GetString("STE_LOG_SERVER_ADMIN_RESPONDING_STATE", resourceCulture);
            }
        }
        
        public static string STE_LOG_SERVER_ADMIN_STATE {
            get {
                return ResourceManager.GetString("STE_LOG_SERVER_ADMIN_STATE", resourceCulture);
            }
        }
        
        public static string STE_LOG_SERVER_MASTER_LANTEDOR_SC_MAIN_DIRECTORY {
            get {
                return ResourceManager.GetString("STE_LOG_SERVER_MASTER_LANTEDOR_SC_MAIN_DIRECTORY", resourceCulture);
            }
        }
        
        public static string STE_LOG_SERVICE_NAME {
            get {
                return ResourceManager.GetString("STE_LOG_SERVICE_NAME", resourceCulture);
            }
        }
        
        public static string STE_LOG_SERVICE_NAME_STATE {
            get {
                return ResourceManager.GetString("STE_LOG_SERVICE_NAME_STATE", resourceCulture);
            }
        }
        
        public static string STE_LOG_SERVICE_USERNAME_INVALID {
            get {
                return ResourceManager.GetString("STE_LOG_SERVICE_USERNAME_INVALID", resourceCulture);
            }
        }
        
        public static string STE_LOG_SET_ALL_SERVERS {
            get {
                return ResourceManager.GetString("STE_LOG_SET_ALL_SERVERS", resourceCulture);
            }
        }
        
        public static string STE_LOG_SET_COMPACT_REGISTRY_KEY_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_SET_COMPACT_REGISTRY_KEY_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SET_DEFAULT_COLLECTION_POLICY {
            get {
                return ResourceManager.GetString("STE_LOG_SET_DEFAULT_COLLECTION_POLICY", resourceCulture);
            }
        }
        
        public static string STE_LOG_SET_DIAGNOSTIC {
            get {
                return ResourceManager.GetString("STE_LOG_SET_DIAGNOSTIC", resourceCulture);
            }
        }
        
        public static string STE_LOG_SETTING_LIST_OFFLINE_SERVERS {
            get {
                return ResourceManager.GetString("STE_LOG_SETTING_LIST_OFFLINE_SERVERS", resourceCulture);
            }
        }
        
        public static string STE_LOG_SETTING_LIST_OFFLINE_WORKSTATIONS {
            get {
                return ResourceManager.GetString("STE_LOG_SETTING_LIST_OFFLINE_WORKSTATIONS", resourceCulture);
            }
        }
        
        public static string STE_LOG_SETTING_LIST_UNREACHABLE {
            get {
                return ResourceManager.GetString("STE_LOG_SETTING_LIST_UNREACHABLE", resourceCulture);
            }
        }
        
        public static string STE_LOG_SKIPPING_DOWNLOAD_GPACK {
            get {
                return ResourceManager.GetString("STE_LOG_SKIPPING_DOWNLOAD_GPACK", resourceCulture);
            }
        }
        
        public static string STE_LOG_SKIPPING_INSTALLATION_DUE_TO_PRODUCT_CONFIG {
            get {
                return ResourceManager.GetString("STE_LOG_SKIPPING_INSTALLATION_DUE_TO_PRODUCT_CONFIG", resourceCulture);
            }
        }
        
        public static string STE_LOG_SKIPPING_MAINTENANCE_FOR_MACHINE {
            get {
                return ResourceManager.GetString("STE_LOG_SKIPPING_MAINTENANCE_FOR_MACHINE", resourceCulture);
            }
        }
        
        public static string STE_LOG_SKIPPING_POST_INSTALLATION_VALIDATION {
            get {
                return ResourceManager.GetString("STE_LOG_SKIPPING_POST_INSTALLATION_VALIDATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_SLAVE_LIST_BACKUP_ALREADY_LOADED {
            get {
                return ResourceManager.GetString("STE_LOG_SLAVE_LIST_BACKUP_ALREADY_LOADED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SLAVE_LIST_BACKUP_AUTO_ENROLL_EXPIRED {
            get {
                return ResourceManager.GetString("STE_LOG_SLAVE_LIST_BACKUP_AUTO_ENROLL_EXPIRED", resourceCulture);
            }
        }
        
        public static string STE_LOG_SLAVE_LIST_BACKUP_FILE_DOES_NOT_EXIST {
            get {
                return ResourceManager.GetString("STE_LOG_SLAVE_LIST_BACKUP_FILE_DOES_NOT_EXIST", resourceCulture);
            }
        }
        
        public static string STE_LOG_SLAVE_LIST_BACKUP_FILE_EXISTS {
            get {
                return ResourceManager.GetString("STE_LOG_SLAVE_LIST_BACKUP_FILE_EXISTS", resourceCulture);
            }
        }
        
        public static string STE_LOG_SLAVE_REFRESHING_COLLECTION_POLICY {
            get {
                return ResourceManager.GetString("STE_LOG_SLAVE_REFRESHING_COLLECTION_POLICY", resourceCulture);
            }
        }
        
        public static string STE_LOG_SLAVE_REFRESHING_SYSTEM_ID {
            get {
                return ResourceManager.GetString("STE_LOG_SLAVE_REFRESHING_SYSTEM_ID", resourceCulture);
            }
        }
        
        public static string STE_LOG_SOFTWARE_INSTALLATION_COMPLETED {
            get {
                return ResourceManager.GetString("STE_LOG_SOFTWARE_INSTALLATION_COMPLETED", resourceCulture);
            }
        }
    }
}
