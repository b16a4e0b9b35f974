namespace TelroTo.Common.Resources {
    public partial class CommonResources {
        
        public static string STE_GPACK_ITEM_TYPE_STREAMVAULT_CONTROL_PANEL_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GPACK_ITEM_TYPE_STREAMVAULT_CONTROL_PANEL_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_GPACK_ITEM_TYPE_UNSUPPORTED_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GPACK_ITEM_TYPE_UNSUPPORTED_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_GPACK_ITEM_TYPE_UPDATER_SERVICE_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GPACK_ITEM_TYPE_UPDATER_SERVICE_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_GPACK_ROOT_INSTALL_PATH_ERROR {
            get {
                return ResourceManager.GetString("STE_GPACK_ROOT_INSTALL_PATH_ERROR", resourceCulture);
            }
        }
        
        public static string STE_GRID_VIEW_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GRID_VIEW_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_GUS_CONTROLLED_BY_SERVER_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GUS_CONTROLLED_BY_SERVER_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_GUS_SERVICE_USER {
            get {
                return ResourceManager.GetString("STE_GUS_SERVICE_USER", resourceCulture);
            }
        }
        
        public static string STE_GUS_SERVICE_USER_HELP_TITLE {
            get {
                return ResourceManager.GetString("STE_GUS_SERVICE_USER_HELP_TITLE", resourceCulture);
            }
        }
        
        public static string STE_GUS_SERVICE_USER_INFORMATION {
            get {
                return ResourceManager.GetString("STE_GUS_SERVICE_USER_INFORMATION", resourceCulture);
            }
        }
        
        public static string STE_GUS_SERVICE_USER_INVALID {
            get {
                return ResourceManager.GetString("STE_GUS_SERVICE_USER_INVALID", resourceCulture);
            }
        }
        
        public static string STE_GUS_UNABLE_TO_LOAD_PAGE {
            get {
                return ResourceManager.GetString("STE_GUS_UNABLE_TO_LOAD_PAGE", resourceCulture);
            }
        }
        
        public static string STE_GUS_UNREACHABLE_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GUS_UNREACHABLE_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_GUS_UNREACHABLE_RESTARTING_MESSAGE {
            get {
                return ResourceManager.GetString("STE_GUS_UNREACHABLE_RESTARTING_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_GUS_UPDATE_REQUIRED_MESSAGE_FORMAT {
            get {
                return ResourceManager.GetString("STE_GUS_UPDATE_REQUIRED_MESSAGE_FORMAT", resourceCulture);
            }
        }
        
        public static string STE_HEADER_CSV_LORLETRO_UPDATE_VERSION {
            get {
                return ResourceManager.GetString("STE_HEADER_CSV_LORLETRO_UPDATE_VERSION", resourceCulture);
            }
        }
        
        public static string STE_HEADER_CSV_SECURITY_CENTER_BUILD_NUMBER {
            get {
                return ResourceManager.GetString("STE_HEADER_CSV_SECURITY_CENTER_BUILD_NUMBER", resourceCulture);
            }
        }
        
        public static string STE_HEADER_CSV_SECURITY_CENTER_MOBILE_BUILD_NUMBER {
            get {
                return ResourceManager.GetString("STE_HEADER_CSV_SECURITY_CENTER_MOBILE_BUILD_NUMBER", resourceCulture);
            }
        }
        
        public static string STE_HEADER_CSV_SECURITY_CENTER_MOBILE_UPDATE_BUILD_NUMBER {
            get {
                return ResourceManager.GetString("STE_HEADER_CSV_SECURITY_CENTER_MOBILE_UPDATE_BUILD_NUMBER", resourceCulture);
            }
        }
        
        public static string STE_HEADER_CSV_SECURITY_CENTER_SDK_BUILD_NUMBER {
            get {
                return ResourceManager.GetString("STE_HEADER_CSV_SECURITY_CENTER_SDK_BUILD_NUMBER", resourceCulture);
            }
        }
        
        public static string STE_HEADER_CSV_SECURITY_CENTER_SDK_UPDATE_BUILD_NUMBER {
            get {
                return ResourceManager.GetString("STE_HEADER_CSV_SECURITY_CENTER_SDK_UPDATE_BUILD_NUMBER", resourceCulture);
            }
        }
        
        public static string STE_HEADER_CSV_SECURITY_CENTER_UPDATE_BUILD_NUMBER {
            get {
                return ResourceManager.GetString("STE_HEADER_CSV_SECURITY_CENTER_UPDATE_BUILD_NUMBER", resourceCulture);
            }
        }
        
        public static string STE_HEADER_CSV_STREAMVAULT_CONTROL_PANEL_BUILD_NUMBER {
            get {
                return ResourceManager.GetString("STE_HEADER_CSV_STREAMVAULT_CONTROL_PANEL_BUILD_NUMBER", resourceCulture);
            }
        }
        
        public static string STE_HEADER_CSV_STREAMVAULT_CONTROL_PANEL_UPDATE_BUILD_NUMBER {
            get {
                return ResourceManager.GetString("STE_HEADER_CSV_STREAMVAULT_CONTROL_PANEL_UPDATE_BUILD_NUMBER", resourceCulture);
            }
        }
        
        public static string STE_HEADER_CSV_SYSTEM_AVAILABILITY_MONITOR_UPDATE_VERSION {
            get {
                return ResourceManager.GetString("STE_HEADER_CSV_SYSTEM_AVAILABILITY_MONITOR_UPDATE_VERSION", resourceCulture);
            }
        }
        
        public static string STE_HELP_MESSAGE {
            get {
                return ResourceManager.GetString("STE_HELP_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_HOURS_AGO_MESSAGE {
            get {
                return ResourceManager.GetString("STE_HOURS_AGO_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_INITIATE_UPGRADE_LICENSE {
            get {
                return ResourceManager.GetString("STE_INITIATE_UPGRADE_LICENSE", resourceCulture);
            }
        }
        
        public static string STE_INSTALL_FAILED_TO_START_LANTEDOR_SERVICE {
            get {
                return ResourceManager.GetString("STE_INSTALL_FAILED_TO_START_LANTEDOR_SERVICE", resourceCulture);
            }
        }
        
        public static string STE_INSTALL_FAILED_TO_VALIDATE_PORTS {
            get {
                return ResourceManager.GetString("STE_INSTALL_FAILED_TO_VALIDATE_PORTS", resourceCulture);
            }
        }
        
        public static string STE_INSTALL_FAILED_WITH_EXIT_CODE {
            get {
                return ResourceManager.GetString("STE_INSTALL_FAILED_WITH_EXIT_CODE", resourceCulture);
            }
        }
        
        public static string STE_INSTALL_MESSAGE {
            get {
                return ResourceManager.GetString("STE_INSTALL_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_INSTALL_PRODUCTS_TOOLTIP_MESSAGE {
            get {
                return ResourceManager.GetString("STE_INSTALL_PRODUCTS_TOOLTIP_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_INSTALLATION_COMPLETED_MESSAGE {
            get {
                return ResourceManager.GetString("STE_INSTALLATION_COMPLETED_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_INSTALLATION_CURRENTLY_RUNNING {
            get {
                return ResourceManager.GetString("STE_INSTALLATION_CURRENTLY_RUNNING", resourceCulture);
            }
        }
        
        public static string STE_INSTALLATION_FAILED_TIME_OUT {
            get {
                return ResourceManager.GetString("STE_INSTALLATION_FAILED_TIME_OUT", resourceCulture);
            }
        }
        
        public static string STE_INSTALLATION_OF_ALL_ITEMS_COMPLETED {
            get {
                return ResourceManager.GetString("STE_INSTALLATION_OF_ALL_ITEMS_COMPLETED", resourceCulture);
            }
        }
        
        public static string STE_INSTALLATION_REBOOT_EXECUTED {
            get {
                return ResourceManager.GetString("STE_INSTALLATION_REBOOT_EXECUTED", resourceCulture);
            }
        }
        
        public static string STE_INSTALLED_FEATURES {
            get {
                return ResourceManager.GetString("STE_INSTALLED_FEATURES", resourceCulture);
            }
        }
        
        public static string STE_INSTALLER_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_INSTALLER_FILE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string STE_INVALID_CAST_EXCEPTION_FORMAT {
            get {
                return ResourceManager.GetString("STE_INVALID_CAST_EXCEPTION_FORMAT", resourceCulture);
            }
        }
        
        public static string STE_INVALID_CERTIFICATE_THUMBPRINT {
            get {
                return ResourceManager.GetString("STE_INVALID_CERTIFICATE_THUMBPRINT", resourceCulture);
            }
        }
        
        public static string STE_INVALID_DOMAIN_USER_CREDENTIALS_ON_MACHINE {
            get {
                return ResourceManager.GetString("STE_INVALID_DOMAIN_USER_CREDENTIALS_ON_MACHINE", resourceCulture);
            }
        }
        
        public static string STE_INVALID_WORKSTATION_IDENTIFIER {
            get {
                return ResourceManager.GetString("STE_INVALID_WORKSTATION_IDENTIFIER", resourceCulture);
            }
        }
        
        public static string STE_INVENTORY_REPORT_COLLECTION_POLICY_OFF {
            get {
                return ResourceManager.GetString("STE_INVENTORY_REPORT_COLLECTION_POLICY_OFF", resourceCulture);
            }
        }
        
        public static string STE_INVENTORY_REPORT_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_INVENTORY_REPORT_EXCEPTION", resourceCulture);
            }
        }
        
        public static string STE_INVENTORY_REPORT_GATHERED_SUBMIT {
            get {
                return ResourceManager.GetString("STE_INVENTORY_REPORT_GATHERED_SUBMIT", resourceCulture);
            }
        }
        
        public static string STE_INVENTORY_REPORT_GUS_NOT_MASTER {
            get {
                return ResourceManager.GetString("STE_INVENTORY_REPORT_GUS_NOT_MASTER", resourceCulture);
            }
        }
        
        public static string STE_INVENTORY_REPORT_NEEDED_CALLING_REST {
            get {
                return ResourceManager.GetString("STE_INVENTORY_REPORT_NEEDED_CALLING_REST", resourceCulture);
            }
        }
        
        public static string STE_INVENTORY_REPORT_NEEDED_FAILED {
            get {
                return ResourceManager.GetString("STE_INVENTORY_REPORT_NEEDED_FAILED", resourceCulture);
            }
        }
        
        public static string STE_INVENTORY_REPORT_NOT_NEEDED {
            get {
                return ResourceManager.GetString("STE_INVENTORY_REPORT_NOT_NEEDED", resourceCulture);
            }
        }
        
        public static string STE_INVENTORY_REPORT_SC_NOT_ELIGIBLE {
            get {
                return ResourceManager.GetString("STE_INVENTORY_REPORT_SC_NOT_ELIGIBLE", resourceCulture);
            }
        }
        
        public static string STE_INVENTORY_REPORT_SENT_TO_WEB_SERVICE {
            get {
                return ResourceManager.GetString("STE_INVENTORY_REPORT_SENT_TO_WEB_SERVICE", resourceCulture);
            }
        }
        
        public static string STE_INVENTORY_REPORT_UNEXPECTED_STATUS_CODE {
            get {
                return ResourceManager.GetString("STE_INVENTORY_REPORT_UNEXPECTED_STATUS_CODE", resourceCulture);
            }
        }
        
        public static string STE_ITEM_ALREADY_UP_TO_DATE {
            get {
                return ResourceManager.GetString("STE_ITEM_ALREADY_UP_TO_DATE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ACTIVE {
            get {
                return ResourceManager.GetString("STE_LABEL_ACTIVE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ADDED {
            get {
                return ResourceManager.GetString("STE_LABEL_ADDED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_APPROVED {
            get {
                return ResourceManager.GetString("STE_LABEL_APPROVED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_AVAILABLE {
            get {
                return ResourceManager.GetString("STE_LABEL_AVAILABLE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_BUILD_NUMBER {
            get {
                return ResourceManager.GetString("STE_LABEL_BUILD_NUMBER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CERTIFICATE_THUMBPRINT_SHA_1 {
            get {
                return ResourceManager.GetString("STE_LABEL_CERTIFICATE_THUMBPRINT_SHA_1", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CERTIFICATE_THUMBPRINT_SHA_256 {
            get {
                return ResourceManager.GetString("STE_LABEL_CERTIFICATE_THUMBPRINT_SHA_256", resourceCulture);
            }
        }
        
        public static string STE_LABEL_COMPLETED {
            get {
                return ResourceManager.GetString("STE_LABEL_COMPLETED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CONNECTED {
            get {
                return ResourceManager.GetString("STE_LABEL_CONNECTED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_CONNECTION_STATE {
            get {
                return ResourceManager.GetString("STE_LABEL_CONNECTION_STATE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DELETE_WEB_PROXY {
            get {
                return ResourceManager.GetString("STE_LABEL_DELETE_WEB_PROXY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DISABLE_GUS_INTEGRATION_IN_SC {
            get {
                return ResourceManager.GetString("STE_LABEL_DISABLE_GUS_INTEGRATION_IN_SC", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DISCONNECTED {
            get {
                return ResourceManager.GetString("STE_LABEL_DISCONNECTED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_DISPLAY_CUMULATIVE_UPDATES_AND_HOTFIXES {
            get {
                return ResourceManager.GetString("STE_LABEL_DISPLAY_CUMULATIVE_UPDATES_AND_HOTFIXES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_ENROLLMENT_STATE {
            get {
                return ResourceManager.GetString("STE_LABEL_ENROLLMENT_STATE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_GIGABYTES {
            get {
                return ResourceManager.GetString("STE_LABEL_GIGABYTES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_INFORMATION {
            get {
                return ResourceManager.GetString("STE_LABEL_INFORMATION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_IP_ADDRESS_OR_HOSTNAME {
            get {
                return ResourceManager.GetString("STE_LABEL_IP_ADDRESS_OR_HOSTNAME", resourceCulture);
            }
        }
        
        public static string STE_LABEL_LAST_CHECK {
            get {
                return ResourceManager.GetString("STE_LABEL_LAST_CHECK", resourceCulture);
            }
        }
        
        public static string STE_LABEL_LAST_SYNC {
            get {
                return ResourceManager.GetString("STE_LABEL_LAST_SYNC", resourceCulture);
            }
        }
        
        public static string STE_LABEL_LATEST_AVAILABLE_RECOMMENDED {
            get {
                return ResourceManager.GetString("STE_LABEL_LATEST_AVAILABLE_RECOMMENDED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_MACHINES_TO_ADD {
            get {
                return ResourceManager.GetString("STE_LABEL_MACHINES_TO_ADD", resourceCulture);
            }
        }
        
        public static string STE_LABEL_MACHINES_TRANSITION {
            get {
                return ResourceManager.GetString("STE_LABEL_MACHINES_TRANSITION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_MAIN_GUS_SERVER_ADDRESS {
            get {
                return ResourceManager.GetString("STE_LABEL_MAIN_GUS_SERVER_ADDRESS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_MEGABYTES {
            get {
                return ResourceManager.GetString("STE_LABEL_MEGABYTES", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NAME {
            get {
                return ResourceManager.GetString("STE_LABEL_NAME", resourceCulture);
            }
        }
        
        public static string STE_LABEL_NONE {
            get {
                return ResourceManager.GetString("STE_LABEL_NONE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PASSWORD_STRENGTH_GOOD {
            get {
                return ResourceManager.GetString("STE_LABEL_PASSWORD_STRENGTH_GOOD", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PASSWORD_STRENGTH_STRONG {
            get {
                return ResourceManager.GetString("STE_LABEL_PASSWORD_STRENGTH_STRONG", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PASSWORD_STRENGTH_VERY_STRONG {
            get {
                return ResourceManager.GetString("STE_LABEL_PASSWORD_STRENGTH_VERY_STRONG", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PASSWORD_STRENGTH_VERY_WEAK {
            get {
                return ResourceManager.GetString("STE_LABEL_PASSWORD_STRENGTH_VERY_WEAK", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PASSWORD_STRENGTH_WEAK {
            get {
                return ResourceManager.GetString("STE_LABEL_PASSWORD_STRENGTH_WEAK", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PEER_TO_PEER_IP_OR_HOSTNAME {
            get {
                return ResourceManager.GetString("STE_LABEL_PEER_TO_PEER_IP_OR_HOSTNAME", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PENDING {
            get {
                return ResourceManager.GetString("STE_LABEL_PENDING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PRODUCT_NAME_FIRMWARE {
            get {
                return ResourceManager.GetString("STE_LABEL_PRODUCT_NAME_FIRMWARE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PRODUCT_NAME_LANTEDOR_DECISION_SUPPORT_SYSTEM {
            get {
                return ResourceManager.GetString("STE_LABEL_PRODUCT_NAME_LANTEDOR_DECISION_SUPPORT_SYSTEM", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PRODUCT_NAME_LANTEDOR_PATROLLER {
            get {
                return ResourceManager.GetString("STE_LABEL_PRODUCT_NAME_LANTEDOR_PATROLLER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PRODUCT_NAME_LANTEDOR_SECURITY_CENTER {
            get {
                return ResourceManager.GetString("STE_LABEL_PRODUCT_NAME_LANTEDOR_SECURITY_CENTER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PRODUCT_NAME_LANTEDOR_SECURITY_CENTER_MOBILE {
            get {
                return ResourceManager.GetString("STE_LABEL_PRODUCT_NAME_LANTEDOR_SECURITY_CENTER_MOBILE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PRODUCT_NAME_LANTEDOR_SECURITY_CENTER_SDK {
            get {
                return ResourceManager.GetString("STE_LABEL_PRODUCT_NAME_LANTEDOR_SECURITY_CENTER_SDK", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PRODUCT_NAME_LANTEDOR_SELF_UPDATER {
            get {
                return ResourceManager.GetString("STE_LABEL_PRODUCT_NAME_LANTEDOR_SELF_UPDATER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PRODUCT_NAME_LANTEDOR_TALRORIX {
            get {
                return ResourceManager.GetString("STE_LABEL_PRODUCT_NAME_LANTEDOR_TALRORIX", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PRODUCT_NAME_LANTEDOR_STREAMVAULT_CONTROL_PANEL {
            get {
                return ResourceManager.GetString("STE_LABEL_PRODUCT_NAME_LANTEDOR_STREAMVAULT_CONTROL_PANEL", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PRODUCT_NAME_LANTEDOR_SYSTEM_AVAILABILITY_MONITOR {
            get {
                return ResourceManager.GetString("STE_LABEL_PRODUCT_NAME_LANTEDOR_SYSTEM_AVAILABILITY_MONITOR", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PRODUCT_NAME_LANTEDOR_UNSUPPORTED {
            get {
                return ResourceManager.GetString("STE_LABEL_PRODUCT_NAME_LANTEDOR_UNSUPPORTED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PRODUCT_NAME_LORLETRO {
            get {
                return ResourceManager.GetString("STE_LABEL_PRODUCT_NAME_LORLETRO", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PRODUCT_NAME_MICROSOFT {
            get {
                return ResourceManager.GetString("STE_LABEL_PRODUCT_NAME_MICROSOFT", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PRODUCT_NAME_MICROSOFT_WINDOWS {
            get {
                return ResourceManager.GetString("STE_LABEL_PRODUCT_NAME_MICROSOFT_WINDOWS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_PRODUCT_NAME_NONE {
            get {
                return ResourceManager.GetString("STE_LABEL_PRODUCT_NAME_NONE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_REJECTED {
            get {
                return ResourceManager.GetString("STE_LABEL_REJECTED", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SERVER_IP_OR_HOSTNAME {
            get {
                return ResourceManager.GetString("STE_LABEL_SERVER_IP_OR_HOSTNAME", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SHOW_ALL {
            get {
                return ResourceManager.GetString("STE_LABEL_SHOW_ALL", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SHOW_LESS {
            get {
                return ResourceManager.GetString("STE_LABEL_SHOW_LESS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SPECIFY_WEB_PROXY_USER {
            get {
                return ResourceManager.GetString("STE_LABEL_SPECIFY_WEB_PROXY_USER", resourceCulture);
            }
        }
        
        public static string STE_LABEL_SQL_SERVER_EXPRESS_UPGRADE_OPTION_CHECK {
            get {
                return ResourceManager.GetString("STE_LABEL_SQL_SERVER_EXPRESS_UPGRADE_OPTION_CHECK", resourceCulture);
            }
        }
        
        public static string STE_LABEL_UNTRUSTED_CERTIFICATE_THUMBPRINT_SHA_1 {
            get {
                return ResourceManager.GetString("STE_LABEL_UNTRUSTED_CERTIFICATE_THUMBPRINT_SHA_1", resourceCulture);
            }
        }
        
        public static string STE_LABEL_UNTRUSTED_CERTIFICATE_THUMBPRINT_SHA_256 {
            get {
                return ResourceManager.GetString("STE_LABEL_UNTRUSTED_CERTIFICATE_THUMBPRINT_SHA_256", resourceCulture);
            }
        }
        
        public static string STE_LABEL_UPDATE_SELECTION {
            get {
                return ResourceManager.GetString("STE_LABEL_UPDATE_SELECTION", resourceCulture);
            }
        }
        
        public static string STE_LABEL_UPDATE_SIZE {
            get {
                return ResourceManager.GetString("STE_LABEL_UPDATE_SIZE", resourceCulture);
            }
        }
        
        public static string STE_LABEL_USE_MAIN_AS_PROXY {
            get {
                return ResourceManager.GetString("STE_LABEL_USE_MAIN_AS_PROXY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_WAITING {
            get {
                return ResourceManager.GetString("STE_LABEL_WAITING", resourceCulture);
            }
        }
        
        public static string STE_LABEL_WEB_PROXY {
            get {
                return ResourceManager.GetString("STE_LABEL_WEB_PROXY", resourceCulture);
            }
        }
        
        public static string STE_LABEL_WEB_PROXY_ADDRESS {
            get {
                return ResourceManager.GetString("STE_LABEL_WEB_PROXY_ADDRESS", resourceCulture);
            }
        }
        
        public static string STE_LABEL_WINDOWS_USER {
            get {
                return ResourceManager.GetString("STE_LABEL_WINDOWS_USER", resourceCulture);
            }
        }
        
        public static string STE_LANGUAGE_ERROR_PARSING {
            get {
                return ResourceManager.GetString("STE_LANGUAGE_ERROR_PARSING", resourceCulture);
            }
        }
        
        public static string STE_LAST_CHECK_MESSAGE {
            get {
                return ResourceManager.GetString("STE_LAST_CHECK_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_LEAVE_MESSAGE {
            get {
                return ResourceManager.GetString("STE_LEAVE_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_LIMIT_REBOOT_ATTEMPS_REACHED {
            get {
                return ResourceManager.GetString("STE_LIMIT_REBOOT_ATTEMPS_REACHED", resourceCulture);
            }
        }
        
        public static string STE_LIST_VIEW_MESSAGE {
            get {
                return ResourceManager.GetString("STE_LIST_VIEW_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_LOADING_MESSAGE {
            get {
                return ResourceManager.GetString("STE_LOADING_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_LOCAL_MACHINE_BROWSERS_ONLY_MESSAGE {
            get {
                return ResourceManager.GetString("STE_LOCAL_MACHINE_BROWSERS_ONLY_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_LOCAL_ONLY_TOOLTIP_MESSAGE {
            get {
                return ResourceManager.GetString("STE_LOCAL_ONLY_TOOLTIP_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_LOCAL_RECOMMENDATIONS_EXPIRED {
            get {
                return ResourceManager.GetString("STE_LOCAL_RECOMMENDATIONS_EXPIRED", resourceCulture);
            }
        }
        
        public static string STE_LOCALHOST_MESSAGE {
            get {
                return ResourceManager.GetString("STE_LOCALHOST_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ADDED_OFFLINE_WORKSTATION {
            get {
                return ResourceManager.GetString("STE_LOG_ADDED_OFFLINE_WORKSTATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_ADDED_SCHEDULE {
            get {
                return ResourceManager.GetString("STE_LOG_ADDED_SCHEDULE", resourceCulture);
            }
        }
        
        public static string STE_LOG_ADDED_UNREACHABLE_WORKSTATION {
            get {
                return ResourceManager.GetString("STE_LOG_ADDED_UNREACHABLE_WORKSTATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_AESENCRYPTOR_TYPE_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_LOG_AESENCRYPTOR_TYPE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string STE_LOG_ANALYSIS_RETURN_INVALID {
            get {
                return ResourceManager.GetString("STE_LOG_ANALYSIS_RETURN_INVALID", resourceCulture);
            }
        }
        
        public static string STE_LOG_ANALYSIS_UPDATE_STARTED {
            get {
                return ResourceManager.GetString("STE_LOG_ANALYSIS_UPDATE_STARTED", resourceCulture);
            }
        }
        
        public static string STE_LOG_ANALYSIS_UPDATE_SUCCESS {
            get {
                return ResourceManager.GetString("STE_LOG_ANALYSIS_UPDATE_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_LOG_APP_ALREADY_RUNNING {
            get {
                return ResourceManager.GetString("STE_LOG_APP_ALREADY_RUNNING", resourceCulture);
            }
        }
        
        public static string STE_LOG_APP_CLOSING {
            get {
                return ResourceManager.GetString("STE_LOG_APP_CLOSING", resourceCulture);
            }
        }
        
        public static string STE_LOG_APP_START {
            get {
                return ResourceManager.GetString("STE_LOG_APP_START", resourceCulture);
            }
        }
        
        public static string STE_LOG_APPLICATION_EVENT_LOG {
            get {
                return ResourceManager.GetString("STE_LOG_APPLICATION_EVENT_LOG", resourceCulture);
            }
        }
        
        public static string STE_LOG_APPLICATION_NAME {
            get {
                return ResourceManager.GetString("STE_LOG_APPLICATION_NAME", resourceCulture);
            }
        }
        
        public static string STE_LOG_APPLICATION_UNHANDLED_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_LOG_APPLICATION_UNHANDLED_EXCEPTION", resourceCulture);
            }
        }
        
        public static string STE_LOG_ATTEMPTING_TO_DELETE_INSTALLATION_INFORMATION {
            get {
                return ResourceManager.GetString("STE_LOG_ATTEMPTING_TO_DELETE_INSTALLATION_INFORMATION", resourceCulture);
            }
        }
        
        public static string STE_LOG_ATTEMPTING_TO_FIX_MASTER_CONNECTION_STRING {
            get {
                return ResourceManager.GetString("STE_LOG_ATTEMPTING_TO_FIX_MASTER_CONNECTION_STRING", resourceCulture);
            }
        }
        
        public static string STE_LOG_ATTEMPTING_TO_UPDATE_CERTIFICATE_ON_MAIN {
            get {
                return ResourceManager.GetString("STE_LOG_ATTEMPTING_TO_UPDATE_CERTIFICATE_ON_MAIN", resourceCulture);
            }
        }
        
        public static string STE_LOG_AUTHENTICATION_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_AUTHENTICATION_FAILED", resourceCulture);
            }
        }
        
        public static string STE_LOG_AUTO_CHECK_FOR_UPDATE {
            get {
                return ResourceManager.GetString("STE_LOG_AUTO_CHECK_FOR_UPDATE", resourceCulture);
            }
        }
    }
}
