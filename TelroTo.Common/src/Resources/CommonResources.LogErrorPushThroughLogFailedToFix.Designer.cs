namespace TelroTo.Common.Resources {
    public partial class CommonResources {
        
        public static string STE_LOG_ERROR_PUSH_RECOMMENDED_FIRMWARE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_PUSH_RECOMMENDED_FIRMWARE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_READING_APPLICATION_PARAMS {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_READING_APPLICATION_PARAMS", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_RECOMMENDED_FIRMWARE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_RECOMMENDED_FIRMWARE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_REFRESHING_MAINTENANCE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_REFRESHING_MAINTENANCE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_RETREIVING_ADMIN_LICENSE_INFO {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_RETREIVING_ADMIN_LICENSE_INFO", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_RETREIVING_LICENSE_INFO {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_RETREIVING_LICENSE_INFO", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_SENDING_CONFIGURATIONS {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_SENDING_CONFIGURATIONS", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_SETTING_ADDITIONNAL_INFO {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_SETTING_ADDITIONNAL_INFO", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_STARTING_UPDATE_GUS {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_STARTING_UPDATE_GUS", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_UNHANDLED {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_UNHANDLED", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_UPDATE_RECOMMENDED_FIRMWARE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_UPDATE_RECOMMENDED_FIRMWARE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_UPDATES_WORKSTATIONS {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_UPDATES_WORKSTATIONS", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_VALIDATION_DISK_SPACE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_VALIDATION_DISK_SPACE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_VALIDATION_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_VALIDATION_INSTALLATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_VERIFYING_PENDING_GPACK {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_VERIFYING_PENDING_GPACK", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_AUTHENTICATING {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_AUTHENTICATING", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_CHECKING_FOR_UPDATED {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_CHECKING_FOR_UPDATED", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_CONFIGURING_LOGS {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_CONFIGURING_LOGS", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_DELETING_CERTIFICATE_FROM_DISK {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_DELETING_CERTIFICATE_FROM_DISK", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_DOWNLOADING_AND_INSTALL {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_DOWNLOADING_AND_INSTALL", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_EXECUTING_MAINTENANCE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_EXECUTING_MAINTENANCE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_INITIALIZING_CERTIFICATE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_INITIALIZING_CERTIFICATE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_INITIALIZING_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_INITIALIZING_INSTALLATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_INITIALIZING_MODULE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_INITIALIZING_MODULE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_INITIALIZING_MODULES {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_INITIALIZING_MODULES", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_INITIALIZING_ONE_OR_MORE_SERVICES {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_INITIALIZING_ONE_OR_MORE_SERVICES", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_INITIALIZING_PUBLISHER {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_INITIALIZING_PUBLISHER", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_INITIALIZING_SERVICE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_INITIALIZING_SERVICE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_INITIALIZING_SERVICE_STATE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_INITIALIZING_SERVICE_STATE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_INITIALIZING_SERVICES {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_INITIALIZING_SERVICES", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_INITIALIZING_SERVICES_DETAILS {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_INITIALIZING_SERVICES_DETAILS", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_LOADING_CONFIGURATION {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_LOADING_CONFIGURATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_LOADING_MODULE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_LOADING_MODULE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_LOADING_MODULES {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_LOADING_MODULES", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_LOADING_ONE_OR_MORE_SERVICES {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_LOADING_ONE_OR_MORE_SERVICES", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_LOADING_PINNED_CERTIFICATE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_LOADING_PINNED_CERTIFICATE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_LOADING_PINNED_CERTIFICATES {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_LOADING_PINNED_CERTIFICATES", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_LOADING_SERVICE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_LOADING_SERVICE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_LOADING_SERVICES {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_LOADING_SERVICES", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_LOADING_SERVICES_DETAILS {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_LOADING_SERVICES_DETAILS", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_OBTAINING_INSTALLATION_LOGS {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_OBTAINING_INSTALLATION_LOGS", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_OBTAINING_SETUP {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_OBTAINING_SETUP", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_RETRIEVING_GUS_ID_FROM_REQUEST {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_RETRIEVING_GUS_ID_FROM_REQUEST", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_RUNNING_STARTUP_OPERATIONS {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_RUNNING_STARTUP_OPERATIONS", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_SAVING_CERTIFICATE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_SAVING_CERTIFICATE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_SAVING_PINNED_CERTIFICATE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_SAVING_PINNED_CERTIFICATE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_SUBMITTING {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_SUBMITTING", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_UNLOADING_MODULE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_UNLOADING_MODULE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_UNLOADING_ONE_OR_MORE_SERVICES {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_UNLOADING_ONE_OR_MORE_SERVICES", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_UNLOADING_SERVICE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_UNLOADING_SERVICE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_UNLOADING_SERVICES {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_UNLOADING_SERVICES", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_UNLOADING_SERVICES_DETAILS {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_UNLOADING_SERVICES_DETAILS", resourceCulture);
            }
        }
        
        public static string STE_LOG_ERROR_WHILE_VALIDATING_SIGNATURE {
            get {
                return ResourceManager.GetString("STE_LOG_ERROR_WHILE_VALIDATING_SIGNATURE", resourceCulture);
            }
        }
        
        public static string STE_LOG_EVENT_TRACE {
            get {
                return ResourceManager.GetString("STE_LOG_EVENT_TRACE", resourceCulture);
            }
        }
        
        public static string STE_LOG_EXCEPTION_OCCURRED {
            get {
                return ResourceManager.GetString("STE_LOG_EXCEPTION_OCCURRED", resourceCulture);
            }
        }
        
        public static string STE_LOG_EXTRACTION_OF_GPACK {
            get {
                return ResourceManager.GetString("STE_LOG_EXTRACTION_OF_GPACK", resourceCulture);
            }
        }
        
        public static string STE_LOG_EXUCUTABLE_PATH {
            get {
                return ResourceManager.GetString("STE_LOG_EXUCUTABLE_PATH", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAIL_CHANGING_PROGESS {
            get {
                return ResourceManager.GetString("STE_LOG_FAIL_CHANGING_PROGESS", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAIL_GET_LAST_UPDATES {
            get {
                return ResourceManager.GetString("STE_LOG_FAIL_GET_LAST_UPDATES", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_AUTHETICATION_RECOMMENDED_FIRMWARE {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_AUTHETICATION_RECOMMENDED_FIRMWARE", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_CANCEL {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_CANCEL", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_CHANGE_DOWNLOAD_FOLDER {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_CHANGE_DOWNLOAD_FOLDER", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_CHANGE_LOG_SETTINGS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_CHANGE_LOG_SETTINGS", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_CHANGE_SERVER_ADMIN_PASSWORD {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_CHANGE_SERVER_ADMIN_PASSWORD", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_CHECK_INTERNET_CONNECTION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_CHECK_INTERNET_CONNECTION", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_CLEAR_INSTALLATION_PROGRESS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_CLEAR_INSTALLATION_PROGRESS", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_COMMUNICATE_REST {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_COMMUNICATE_REST", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_CONCLUDE_FAILED_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_CONCLUDE_FAILED_INSTALLATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_CONTACT_MASTER {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_CONTACT_MASTER", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_CREATE_AESENCRYPTOR_INSTANCE {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_CREATE_AESENCRYPTOR_INSTANCE", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_DATABASE_DETAILS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_DATABASE_DETAILS", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_DECRYPT_PASSWORD {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_DECRYPT_PASSWORD", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_DELETE_GPACK {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_DELETE_GPACK", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_DELETE_GPACK_FOLDER {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_DELETE_GPACK_FOLDER", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_DELETE_INSTALLATION_INFORMATION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_DELETE_INSTALLATION_INFORMATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_DELETING_FOLDER {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_DELETING_FOLDER", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_DELETING_FROM_FOLDER {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_DELETING_FROM_FOLDER", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_DESERIALIZE_MASTER_GUS_PARAMETERS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_DESERIALIZE_MASTER_GUS_PARAMETERS", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_DESERIALIZE_MASTER_GUS_PARAMETERS_SERIALIZER_VERSION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_DESERIALIZE_MASTER_GUS_PARAMETERS_SERIALIZER_VERSION", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_DESERIALIZE_UPDATER_SERVICE_PARAMETERS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_DESERIALIZE_UPDATER_SERVICE_PARAMETERS", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_DESERIALIZE_UPDATER_SERVICE_PARAMETERS_SERIALIZER_VERSION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_DESERIALIZE_UPDATER_SERVICE_PARAMETERS_SERIALIZER_VERSION", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_DISABLE_INTERNET {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_DISABLE_INTERNET", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_DISPOSE_SIGNAL_R_PROXY_FOR {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_DISPOSE_SIGNAL_R_PROXY_FOR", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_DOWNLOAD_FROM_PEER {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_DOWNLOAD_FROM_PEER", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_DOWNLOAD_GPACK_FOR_PEER {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_DOWNLOAD_GPACK_FOR_PEER", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_ENABLE_INTERNET {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_ENABLE_INTERNET", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_EXTRACT_INSTALLER {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_EXTRACT_INSTALLER", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_FET_ITEMS_INSTALLATION_REQUEST {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_FET_ITEMS_INSTALLATION_REQUEST", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_FIX_GUS_SHORTCUT {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_FIX_GUS_SHORTCUT", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_GET_AVAILABLE_DISK_SPACE {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_GET_AVAILABLE_DISK_SPACE", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_GET_DIRECTORY_LANGUAGE {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_GET_DIRECTORY_LANGUAGE", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_GET_FRAMEWORK_VERSION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_GET_FRAMEWORK_VERSION", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_GET_INITIALIZATION_FIELD_VALUES {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_GET_INITIALIZATION_FIELD_VALUES", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_GET_INSTALLED_SC_CU_VERSIONS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_GET_INSTALLED_SC_CU_VERSIONS", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_GET_LATEST_INSTALLATION_RESULTS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_GET_LATEST_INSTALLATION_RESULTS", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_GET_NET_FRAMEWORK_VERSION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_GET_NET_FRAMEWORK_VERSION", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_GET_SERVER_ADMIN_INFO {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_GET_SERVER_ADMIN_INFO", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_GET_SERVER_ADMIN_PASSWORD {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_GET_SERVER_ADMIN_PASSWORD", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_HANDLE_SC_INSTALLATION_ERROR {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_HANDLE_SC_INSTALLATION_ERROR", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_I_O_GUS_SHORTCUT {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_I_O_GUS_SHORTCUT", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_LICENSE_DETAILS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_LICENSE_DETAILS", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_LICENSE_VALIDITY {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_LICENSE_VALIDITY", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_MOVE_GPACK {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_MOVE_GPACK", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_PARSE_ENCRYPTED_ATTRIBUTE {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_PARSE_ENCRYPTED_ATTRIBUTE", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_PERSIST_ADDITIONNAL_INFORMATION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_PERSIST_ADDITIONNAL_INFORMATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_PRE_INSTALLATION_STEPS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_PRE_INSTALLATION_STEPS", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_REFRESH_DIAGNOSTICS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_REFRESH_DIAGNOSTICS", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_REFRESH_ENDPOINT_DIAGNOSTICS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_REFRESH_ENDPOINT_DIAGNOSTICS", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_REFRESH_SC_INFO {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_REFRESH_SC_INFO", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_REGISTER_SLAVE {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_REGISTER_SLAVE", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_REGISTER_SLAVE_IDENTIFIER_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_REGISTER_SLAVE_IDENTIFIER_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_REMOVE_GPACK {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_REMOVE_GPACK", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_RESUME_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_RESUME_INSTALLATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_RETRIEVE_NEW_SC_LICENSE {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_RETRIEVE_NEW_SC_LICENSE", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_RUN_STARTUP {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_RUN_STARTUP", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_SET_DIAGNOSTIC {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_SET_DIAGNOSTIC", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_SET_GUS_PROGRESS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_SET_GUS_PROGRESS", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_SET_ITEMS_PROGRESS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_SET_ITEMS_PROGRESS", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_SET_LOG_PATH {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_SET_LOG_PATH", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_SET_SELF_UPDATER_PROGRESS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_SET_SELF_UPDATER_PROGRESS", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_START_SELF_UPDATER {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_START_SELF_UPDATER", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_START_SERVICE {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_START_SERVICE", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_TO_BACKUP_SLAVE_LIST {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_BACKUP_SLAVE_LIST", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_TO_CLEAN_EXTRACT_FOLDER {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_CLEAN_EXTRACT_FOLDER", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_TO_CLEAN_GPACK_FOLDER {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_CLEAN_GPACK_FOLDER", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_TO_CLEANUP_ONLINE_GPACK_FOLDER {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_CLEANUP_ONLINE_GPACK_FOLDER", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_TO_DELETE_GPACK_ITEMS_FILES {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_DELETE_GPACK_ITEMS_FILES", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_TO_DELETE_INSTALLATION_INFORMATION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_DELETE_INSTALLATION_INFORMATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_TO_DESERIALIZE_INSTALLATION_INFORMATION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_DESERIALIZE_INSTALLATION_INFORMATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_TO_DISCONNECT_MAIN_SIGNALR_CONNECTION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_DISCONNECT_MAIN_SIGNALR_CONNECTION", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_TO_DISPOSE_MAIN_SIGNALR_CONNECTION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_DISPOSE_MAIN_SIGNALR_CONNECTION", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_TO_DOWNLOAD_FILE {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_DOWNLOAD_FILE", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_TO_ENROLL_SLAVE {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_ENROLL_SLAVE", resourceCulture);
            }
        }
        
        public static string STE_LOG_FAILED_TO_FIX_MASTER_CONNECTION_STRING {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_FIX_MASTER_CONNECTION_STRING", resourceCulture);
            }
        }
    }
}
