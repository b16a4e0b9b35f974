namespace TelroTo.Common.Resources {
    public partial class CommonResources {
        
        public static string STE_PROXY_NOT_FOUND_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_PROXY_NOT_FOUND_EXCEPTION", resourceCulture);
            }
        }
        
        public static string STE_PROXY_REQUEST_TIMEOUT_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_PROXY_REQUEST_TIMEOUT_EXCEPTION", resourceCulture);
            }
        }
        
        public static string STE_PROXY_SERVICE_UNAVAILABLE {
            get {
                return ResourceManager.GetString("STE_PROXY_SERVICE_UNAVAILABLE", resourceCulture);
            }
        }
        
        public static string STE_PROXY_UNAUTHORIZED_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_PROXY_UNAUTHORIZED_EXCEPTION", resourceCulture);
            }
        }
        
        public static string STE_REBOOT_REQUIRED {
            get {
                return ResourceManager.GetString("STE_REBOOT_REQUIRED", resourceCulture);
            }
        }
        
        public static string STE_REBOOT_SYSTEM_FAILED {
            get {
                return ResourceManager.GetString("STE_REBOOT_SYSTEM_FAILED", resourceCulture);
            }
        }
        
        public static string STE_REC_FIRMWARE_NOT_MASTER_OR_NOT_NEEDED {
            get {
                return ResourceManager.GetString("STE_REC_FIRMWARE_NOT_MASTER_OR_NOT_NEEDED", resourceCulture);
            }
        }
        
        public static string STE_RECENT_DOWNLOAD_STATE_FAILURE_MESSAGE_STRING {
            get {
                return ResourceManager.GetString("STE_RECENT_DOWNLOAD_STATE_FAILURE_MESSAGE_STRING", resourceCulture);
            }
        }
        
        public static string STE_RECENT_DOWNLOAD_STATE_SUCCESS_MESSAGE_STRING {
            get {
                return ResourceManager.GetString("STE_RECENT_DOWNLOAD_STATE_SUCCESS_MESSAGE_STRING", resourceCulture);
            }
        }
        
        public static string STE_RECENT_UPDATE_STATE_ERROR_MESSAGE_STRING {
            get {
                return ResourceManager.GetString("STE_RECENT_UPDATE_STATE_ERROR_MESSAGE_STRING", resourceCulture);
            }
        }
        
        public static string STE_RECENT_UPDATE_STATE_FAILURE_MESSAGE_STRING {
            get {
                return ResourceManager.GetString("STE_RECENT_UPDATE_STATE_FAILURE_MESSAGE_STRING", resourceCulture);
            }
        }
        
        public static string STE_RECENT_UPDATE_STATE_NONE_MESSAGE_STRING {
            get {
                return ResourceManager.GetString("STE_RECENT_UPDATE_STATE_NONE_MESSAGE_STRING", resourceCulture);
            }
        }
        
        public static string STE_RECENT_UPDATE_STATE_SUCCESS_MESSAGE_STRING {
            get {
                return ResourceManager.GetString("STE_RECENT_UPDATE_STATE_SUCCESS_MESSAGE_STRING", resourceCulture);
            }
        }
        
        public static string STE_RECOMMENDED {
            get {
                return ResourceManager.GetString("STE_RECOMMENDED", resourceCulture);
            }
        }
        
        public static string STE_RECRUIT_MACHINE_TITLE {
            get {
                return ResourceManager.GetString("STE_RECRUIT_MACHINE_TITLE", resourceCulture);
            }
        }
        
        public static string STE_RECRUIT_MACHINE_TOOLTIP_MESSAGE {
            get {
                return ResourceManager.GetString("STE_RECRUIT_MACHINE_TOOLTIP_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_RECRUIT_MACHINES_CERTIFICATES_TITLE {
            get {
                return ResourceManager.GetString("STE_RECRUIT_MACHINES_CERTIFICATES_TITLE", resourceCulture);
            }
        }
        
        public static string STE_RECRUITMENT_STATUS_TITLE {
            get {
                return ResourceManager.GetString("STE_RECRUITMENT_STATUS_TITLE", resourceCulture);
            }
        }
        
        public static string STE_REFRESH_PAGE {
            get {
                return ResourceManager.GetString("STE_REFRESH_PAGE", resourceCulture);
            }
        }
        
        public static string STE_REFRESH_SERVERS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_REFRESH_SERVERS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_REFRESH_WORKSTATIONS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_REFRESH_WORKSTATIONS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_REMOVING_LOCAL_REQUEST_SERVER_SLAVE {
            get {
                return ResourceManager.GetString("STE_REMOVING_LOCAL_REQUEST_SERVER_SLAVE", resourceCulture);
            }
        }
        
        public static string STE_REPLACE_CERTIFICATE_TOOLTIP_MESSAGE {
            get {
                return ResourceManager.GetString("STE_REPLACE_CERTIFICATE_TOOLTIP_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_REPORT_DIRECTORY_VALIDATION_FAILED {
            get {
                return ResourceManager.GetString("STE_REPORT_DIRECTORY_VALIDATION_FAILED", resourceCulture);
            }
        }
        
        public static string STE_REQUEST_PEER_TO_DOWNLOAD_GPACK {
            get {
                return ResourceManager.GetString("STE_REQUEST_PEER_TO_DOWNLOAD_GPACK", resourceCulture);
            }
        }
        
        public static string STE_REQUIRE_I_ENUMERABLE_INITIALIZED_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_REQUIRE_I_ENUMERABLE_INITIALIZED_EXCEPTION", resourceCulture);
            }
        }
        
        public static string STE_REQUIRE_REBOOT_WINDOWS_UPDATES {
            get {
                return ResourceManager.GetString("STE_REQUIRE_REBOOT_WINDOWS_UPDATES", resourceCulture);
            }
        }
        
        public static string STE_RESPONDING {
            get {
                return ResourceManager.GetString("STE_RESPONDING", resourceCulture);
            }
        }
        
        public static string STE_RESTACK_ADDED_UNITS {
            get {
                return ResourceManager.GetString("STE_RESTACK_ADDED_UNITS", resourceCulture);
            }
        }
        
        public static string STE_RESUMING_DOWNLOAD_MESSAGE {
            get {
                return ResourceManager.GetString("STE_RESUMING_DOWNLOAD_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_RESUMING_INSTALLATION_MESSAGE {
            get {
                return ResourceManager.GetString("STE_RESUMING_INSTALLATION_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_RUNNING {
            get {
                return ResourceManager.GetString("STE_RUNNING", resourceCulture);
            }
        }
        
        public static string STE_SALT_ARGUMENT_NULL_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_SALT_ARGUMENT_NULL_EXCEPTION", resourceCulture);
            }
        }
        
        public static string STE_SAVE_CONFIGURATION_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SAVE_CONFIGURATION_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SAVE_CONFIGURATION_SUCCESS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SAVE_CONFIGURATION_SUCCESS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SAVE_CONFIGURATION_TOOLTIP_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SAVE_CONFIGURATION_TOOLTIP_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SAVE_CREDENTIALS_SUCCESS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SAVE_CREDENTIALS_SUCCESS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SAVING_ONE_MOMENT_PLEASE_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SAVING_ONE_MOMENT_PLEASE_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SC_INSTALLATION_ERROR {
            get {
                return ResourceManager.GetString("STE_SC_INSTALLATION_ERROR", resourceCulture);
            }
        }
        
        public static string STE_SC_INSTALLATION_ERROR_LPR_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("STE_SC_INSTALLATION_ERROR_LPR_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        public static string STE_SEARCH_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SEARCH_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SECONDS_AGO_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SECONDS_AGO_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_CREDENTIALS_REQUIRED {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_CREDENTIALS_REQUIRED", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_DIRECTORY_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_DIRECTORY_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_DIRECTORY_TOOLTIP_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_DIRECTORY_TOOLTIP_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_INSTALLED_FEATURES {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_INSTALLED_FEATURES", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_INVALID_CONFIG_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_INVALID_CONFIG_EXCEPTION", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_LICENSE_INVALID {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_LICENSE_INVALID", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_MOBILE_UPDATE_VERSION {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_MOBILE_UPDATE_VERSION", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_MOBILE_VERSION {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_MOBILE_VERSION", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_NOT_DIRECTORY {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_NOT_DIRECTORY", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_PRODUCT_NAME {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_PRODUCT_NAME", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_REST_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_REST_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_REST_NO_RESPONSE {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_REST_NO_RESPONSE", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_SDK_UPDATE_VERSION {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_SDK_UPDATE_VERSION", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_SDK_VERSION {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_SDK_VERSION", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_UPDATE_VERSION {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_UPDATE_VERSION", resourceCulture);
            }
        }
        
        public static string STE_SECURITY_CENTER_VERSION {
            get {
                return ResourceManager.GetString("STE_SECURITY_CENTER_VERSION", resourceCulture);
            }
        }
        
        public static string STE_SERVER_ADDRESS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SERVER_ADDRESS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SERVER_ADMIN_BAD_CREDENTIALS {
            get {
                return ResourceManager.GetString("STE_SERVER_ADMIN_BAD_CREDENTIALS", resourceCulture);
            }
        }
        
        public static string STE_SERVER_ADMIN_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SERVER_ADMIN_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SERVER_ADMIN_NO_RESPONSE {
            get {
                return ResourceManager.GetString("STE_SERVER_ADMIN_NO_RESPONSE", resourceCulture);
            }
        }
        
        public static string STE_SERVER_ADMIN_NOT_RESPONDING {
            get {
                return ResourceManager.GetString("STE_SERVER_ADMIN_NOT_RESPONDING", resourceCulture);
            }
        }
        
        public static string STE_SERVER_ADMIN_PORT {
            get {
                return ResourceManager.GetString("STE_SERVER_ADMIN_PORT", resourceCulture);
            }
        }
        
        public static string STE_SERVER_ADMIN_TOOLTIP_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SERVER_ADMIN_TOOLTIP_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SERVER_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SERVER_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SERVER_OR_WORKSTATION {
            get {
                return ResourceManager.GetString("STE_SERVER_OR_WORKSTATION", resourceCulture);
            }
        }
        
        public static string STE_SERVERS_AND_WORKSTATIONS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SERVERS_AND_WORKSTATIONS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SERVERS_LIST_REFRESHING {
            get {
                return ResourceManager.GetString("STE_SERVERS_LIST_REFRESHING", resourceCulture);
            }
        }
        
        public static string STE_SERVERS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SERVERS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SERVICE_BUSY {
            get {
                return ResourceManager.GetString("STE_SERVICE_BUSY", resourceCulture);
            }
        }
        
        public static string STE_SERVICE_REQUIRES_RESTART_TOOLTIP_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SERVICE_REQUIRES_RESTART_TOOLTIP_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SERVICE_STATE_DOWNLOADING_MESSAGE_STRING {
            get {
                return ResourceManager.GetString("STE_SERVICE_STATE_DOWNLOADING_MESSAGE_STRING", resourceCulture);
            }
        }
        
        public static string STE_SERVICE_STATE_IDLE_MESSAGE_STRING {
            get {
                return ResourceManager.GetString("STE_SERVICE_STATE_IDLE_MESSAGE_STRING", resourceCulture);
            }
        }
        
        public static string STE_SERVICE_STATE_INSTALLING_MESSAGE_STRING {
            get {
                return ResourceManager.GetString("STE_SERVICE_STATE_INSTALLING_MESSAGE_STRING", resourceCulture);
            }
        }
        
        public static string STE_SERVICE_STATE_NEW_MESSAGE_STRING {
            get {
                return ResourceManager.GetString("STE_SERVICE_STATE_NEW_MESSAGE_STRING", resourceCulture);
            }
        }
        
        public static string STE_SERVICE_STATE_PROCESSING_MESSAGE_STRING {
            get {
                return ResourceManager.GetString("STE_SERVICE_STATE_PROCESSING_MESSAGE_STRING", resourceCulture);
            }
        }
        
        public static string STE_SERVICE_STATE_UNKNOWN_MESSAGE_STRING {
            get {
                return ResourceManager.GetString("STE_SERVICE_STATE_UNKNOWN_MESSAGE_STRING", resourceCulture);
            }
        }
        
        public static string STE_SERVICE_USER {
            get {
                return ResourceManager.GetString("STE_SERVICE_USER", resourceCulture);
            }
        }
        
        public static string STE_SERVICE_USER_PASSWORD_NOT_MATCHING {
            get {
                return ResourceManager.GetString("STE_SERVICE_USER_PASSWORD_NOT_MATCHING", resourceCulture);
            }
        }
        
        public static string STE_SERVICE_USERNAME_INVALID_FORMAT_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_SERVICE_USERNAME_INVALID_FORMAT_EXCEPTION", resourceCulture);
            }
        }
        
        public static string STE_SESSION_INVALID {
            get {
                return ResourceManager.GetString("STE_SESSION_INVALID", resourceCulture);
            }
        }
        
        public static string STE_SETTINGS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SETTINGS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SHOW_MORE_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SHOW_MORE_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SHOW_OFFLINE_MACHINES_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SHOW_OFFLINE_MACHINES_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SIGN_IN_INVALID_PASSWORD_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SIGN_IN_INVALID_PASSWORD_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SIGN_IN_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SIGN_IN_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SIGN_IN_UNABLE_TO_CONTACT_SERVER_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SIGN_IN_UNABLE_TO_CONTACT_SERVER_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SIGNAL_R_REFRESH_PAGE {
            get {
                return ResourceManager.GetString("STE_SIGNAL_R_REFRESH_PAGE", resourceCulture);
            }
        }
        
        public static string STE_SIGNING_IN_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SIGNING_IN_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_SKIPPING_ONLINE_BACKGROUND_CHECK {
            get {
                return ResourceManager.GetString("STE_SKIPPING_ONLINE_BACKGROUND_CHECK", resourceCulture);
            }
        }
        
        public static string STE_SLAVE_FAIL_TO_GET_ADDITIONAL_INFORMATION {
            get {
                return ResourceManager.GetString("STE_SLAVE_FAIL_TO_GET_ADDITIONAL_INFORMATION", resourceCulture);
            }
        }
        
        public static string STE_SLAVE_REQUIRES_UPDATE {
            get {
                return ResourceManager.GetString("STE_SLAVE_REQUIRES_UPDATE", resourceCulture);
            }
        }
        
        public static string STE_SPECIFY_GUS_SERVICE_USER {
            get {
                return ResourceManager.GetString("STE_SPECIFY_GUS_SERVICE_USER", resourceCulture);
            }
        }
        
        public static string STE_SPECIFY_THE_USERNAME_AND_PASSWORD_FOR_ALL_SERVICES_MESSAGE {
            get {
                return ResourceManager.GetString("STE_SPECIFY_THE_USERNAME_AND_PASSWORD_FOR_ALL_SERVICES_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_START_UPDATE_REMOTE_MACHINE_MESSAGE {
            get {
                return ResourceManager.GetString("STE_START_UPDATE_REMOTE_MACHINE_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_STATE_MESSAGE {
            get {
                return ResourceManager.GetString("STE_STATE_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_STATUS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_STATUS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_STAY_MESSAGE {
            get {
                return ResourceManager.GetString("STE_STAY_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_STREAMVAULT_CONTROL_PANEL_UPDATE_VERSION {
            get {
                return ResourceManager.GetString("STE_STREAMVAULT_CONTROL_PANEL_UPDATE_VERSION", resourceCulture);
            }
        }
        
        public static string STE_STREAMVAULT_CONTROL_PANEL_VERSION {
            get {
                return ResourceManager.GetString("STE_STREAMVAULT_CONTROL_PANEL_VERSION", resourceCulture);
            }
        }
        
        public static string STE_SUCCESFULLY_RECRUITED_THIS_MACHINE {
            get {
                return ResourceManager.GetString("STE_SUCCESFULLY_RECRUITED_THIS_MACHINE", resourceCulture);
            }
        }
        
        public static string STE_SUCCESS_UPGRADE_LICENSE {
            get {
                return ResourceManager.GetString("STE_SUCCESS_UPGRADE_LICENSE", resourceCulture);
            }
        }
        
        public static string STE_SUCCESS_UPGRADE_LICENSE_DETAILS {
            get {
                return ResourceManager.GetString("STE_SUCCESS_UPGRADE_LICENSE_DETAILS", resourceCulture);
            }
        }
        
        public static string STE_SUCCESS_UPGRADE_LICENSE_SERVER_ADMIN {
            get {
                return ResourceManager.GetString("STE_SUCCESS_UPGRADE_LICENSE_SERVER_ADMIN", resourceCulture);
            }
        }
        
        public static string STE_SUPPORTED_SC_APPLICATIONS_TITLE {
            get {
                return ResourceManager.GetString("STE_SUPPORTED_SC_APPLICATIONS_TITLE", resourceCulture);
            }
        }
        
        public static string STE_TEXT_RECRUIT {
            get {
                return ResourceManager.GetString("STE_TEXT_RECRUIT", resourceCulture);
            }
        }
        
        public static string STE_TIMEOUT_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_TIMEOUT_EXCEPTION", resourceCulture);
            }
        }
        
        public static string STE_TITLE_ADD_PEER_TO_PEER {
            get {
                return ResourceManager.GetString("STE_TITLE_ADD_PEER_TO_PEER", resourceCulture);
            }
        }
        
        public static string STE_TITLE_ADD_SERVER_ADDRESSES {
            get {
                return ResourceManager.GetString("STE_TITLE_ADD_SERVER_ADDRESSES", resourceCulture);
            }
        }
        
        public static string STE_TITLE_CERTIFICATES {
            get {
                return ResourceManager.GetString("STE_TITLE_CERTIFICATES", resourceCulture);
            }
        }
        
        public static string STE_TITLE_DELETE_UPDATE_SELECTION {
            get {
                return ResourceManager.GetString("STE_TITLE_DELETE_UPDATE_SELECTION", resourceCulture);
            }
        }
        
        public static string STE_TITLE_ENROLL_TO_MAIN_GUS {
            get {
                return ResourceManager.GetString("STE_TITLE_ENROLL_TO_MAIN_GUS", resourceCulture);
            }
        }
        
        public static string STE_TITLE_INITIALIZE_GUS {
            get {
                return ResourceManager.GetString("STE_TITLE_INITIALIZE_GUS", resourceCulture);
            }
        }
        
        public static string STE_TITLE_INITIALIZE_GUS_PASSWORD {
            get {
                return ResourceManager.GetString("STE_TITLE_INITIALIZE_GUS_PASSWORD", resourceCulture);
            }
        }
        
        public static string STE_TITLE_MACHINE_ALERTS {
            get {
                return ResourceManager.GetString("STE_TITLE_MACHINE_ALERTS", resourceCulture);
            }
        }
        
        public static string STE_TITLE_MACHINE_INFORMATION {
            get {
                return ResourceManager.GetString("STE_TITLE_MACHINE_INFORMATION", resourceCulture);
            }
        }
        
        public static string STE_TITLE_MACHINES_ENROLLMENT {
            get {
                return ResourceManager.GetString("STE_TITLE_MACHINES_ENROLLMENT", resourceCulture);
            }
        }
        
        public static string STE_TITLE_MACHINES_ENROLLMENT_RESULT {
            get {
                return ResourceManager.GetString("STE_TITLE_MACHINES_ENROLLMENT_RESULT", resourceCulture);
            }
        }
        
        public static string STE_TITLE_MAIN_GUS_ADDRESS {
            get {
                return ResourceManager.GetString("STE_TITLE_MAIN_GUS_ADDRESS", resourceCulture);
            }
        }
        
        public static string STE_TITLE_MOBILE {
            get {
                return ResourceManager.GetString("STE_TITLE_MOBILE", resourceCulture);
            }
        }
        
        public static string STE_TITLE_SEARCH {
            get {
                return ResourceManager.GetString("STE_TITLE_SEARCH", resourceCulture);
            }
        }
        
        public static string STE_TITLE_SECURITY_CENTER {
            get {
                return ResourceManager.GetString("STE_TITLE_SECURITY_CENTER", resourceCulture);
            }
        }
        
        public static string STE_TITLE_SECURITY_CENTER_SDK {
            get {
                return ResourceManager.GetString("STE_TITLE_SECURITY_CENTER_SDK", resourceCulture);
            }
        }
        
        public static string STE_TITLE_SECURITY_CENTER_UPDATE_SELECTION {
            get {
                return ResourceManager.GetString("STE_TITLE_SECURITY_CENTER_UPDATE_SELECTION", resourceCulture);
            }
        }
        
        public static string STE_TITLE_SELECT_YOUR_GUS_CERTIFICATE {
            get {
                return ResourceManager.GetString("STE_TITLE_SELECT_YOUR_GUS_CERTIFICATE", resourceCulture);
            }
        }
        
        public static string STE_TITLE_SQL_SERVER_EXPRESS_UPGRADE {
            get {
                return ResourceManager.GetString("STE_TITLE_SQL_SERVER_EXPRESS_UPGRADE", resourceCulture);
            }
        }
        
        public static string STE_TITLE_SYSTEM_VERIFICATION {
            get {
                return ResourceManager.GetString("STE_TITLE_SYSTEM_VERIFICATION", resourceCulture);
            }
        }
        
        public static string STE_TITLE_SYSTEM_VERIFICATION_RESULT {
            get {
                return ResourceManager.GetString("STE_TITLE_SYSTEM_VERIFICATION_RESULT", resourceCulture);
            }
        }
        
        public static string STE_TITLE_UPDATE_REMOTE_MACHINES {
            get {
                return ResourceManager.GetString("STE_TITLE_UPDATE_REMOTE_MACHINES", resourceCulture);
            }
        }
        
        public static string STE_TITLE_UPDATE_SELECTION {
            get {
                return ResourceManager.GetString("STE_TITLE_UPDATE_SELECTION", resourceCulture);
            }
        }
        
        public static string STE_TOKEN_MISSING {
            get {
                return ResourceManager.GetString("STE_TOKEN_MISSING", resourceCulture);
            }
        }
        
        public static string STE_TOOLTIP_ADD_MACHINES {
            get {
                return ResourceManager.GetString("STE_TOOLTIP_ADD_MACHINES", resourceCulture);
            }
        }
        
        public static string STE_TOOLTIP_LATEST_AVAILABLE_UPDATE {
            get {
                return ResourceManager.GetString("STE_TOOLTIP_LATEST_AVAILABLE_UPDATE", resourceCulture);
            }
        }
        
        public static string STE_TOOLTIP_MACHINE_ALERTS {
            get {
                return ResourceManager.GetString("STE_TOOLTIP_MACHINE_ALERTS", resourceCulture);
            }
        }
        
        public static string STE_TOOLTIP_REJECT_MACHINES {
            get {
                return ResourceManager.GetString("STE_TOOLTIP_REJECT_MACHINES", resourceCulture);
            }
        }
        
        public static string STE_TOOLTIP_REQUIRE_WITH_OTHER_UPDATES {
            get {
                return ResourceManager.GetString("STE_TOOLTIP_REQUIRE_WITH_OTHER_UPDATES", resourceCulture);
            }
        }
        
        public static string STE_TOOLTIP_REQUIRE_WITH_SECURITY_CENTER_UPDATES {
            get {
                return ResourceManager.GetString("STE_TOOLTIP_REQUIRE_WITH_SECURITY_CENTER_UPDATES", resourceCulture);
            }
        }
        
        public static string STE_TOOLTIP_RESET_MACHINES {
            get {
                return ResourceManager.GetString("STE_TOOLTIP_RESET_MACHINES", resourceCulture);
            }
        }
        
        public static string STE_TOOLTIP_USERNAME_FORMAT {
            get {
                return ResourceManager.GetString("STE_TOOLTIP_USERNAME_FORMAT", resourceCulture);
            }
        }
        
        public static string STE_TOOLTIP_WEB_PROXY_ADDRESS_EXAMPLE {
            get {
                return ResourceManager.GetString("STE_TOOLTIP_WEB_PROXY_ADDRESS_EXAMPLE", resourceCulture);
            }
        }
        
        public static string STE_TOOLTIP_WINDOWS_USER_EXAMPLE {
            get {
                return ResourceManager.GetString("STE_TOOLTIP_WINDOWS_USER_EXAMPLE", resourceCulture);
            }
        }
        
        public static string STE_UNABLE_TO_ENROLL_MACHINE_GUS_UPDATE_REQUIRED {
            get {
                return ResourceManager.GetString("STE_UNABLE_TO_ENROLL_MACHINE_GUS_UPDATE_REQUIRED", resourceCulture);
            }
        }
        
        public static string STE_UNABLE_TO_FETCH_CERTIFICATE_OF_THIS_MACHINE {
            get {
                return ResourceManager.GetString("STE_UNABLE_TO_FETCH_CERTIFICATE_OF_THIS_MACHINE", resourceCulture);
            }
        }
        
        public static string STE_UNABLE_TO_FIND_SERVERS_CONNECTED_TO_DIRECTORY_MESSAGE {
            get {
                return ResourceManager.GetString("STE_UNABLE_TO_FIND_SERVERS_CONNECTED_TO_DIRECTORY_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_UNABLE_TO_FIND_SERVERS_CONNECTED_TO_DIRECTORY_MESSAGE_FORMAT {
            get {
                return ResourceManager.GetString("STE_UNABLE_TO_FIND_SERVERS_CONNECTED_TO_DIRECTORY_MESSAGE_FORMAT", resourceCulture);
            }
        }
        
        public static string STE_UNABLE_TO_PROCESS_RECRUITMENT_REQUEST_FROM_MAIN_GUS {
            get {
                return ResourceManager.GetString("STE_UNABLE_TO_PROCESS_RECRUITMENT_REQUEST_FROM_MAIN_GUS", resourceCulture);
            }
        }
    }
}
