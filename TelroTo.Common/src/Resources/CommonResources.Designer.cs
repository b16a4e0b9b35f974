namespace TelroTo.Common.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class CommonResources {
        
        public static string STE_DIAGNOSTIC_REPORT_ERROR_TIMER_ELAPSED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTIC_REPORT_ERROR_TIMER_ELAPSED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTIC_REPORT_GATHERED_SUBMIT {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTIC_REPORT_GATHERED_SUBMIT", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTIC_REPORT_NEEDED_CALLING_REST {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTIC_REPORT_NEEDED_CALLING_REST", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTIC_REPORT_NEEDED_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTIC_REPORT_NEEDED_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTIC_REPORT_NOT_NEEDED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTIC_REPORT_NOT_NEEDED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTIC_REPORT_SENT_TO_WEB_SERVICE {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTIC_REPORT_SENT_TO_WEB_SERVICE", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTIC_SERVICE_INITIALIZED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTIC_SERVICE_INITIALIZED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTIC_SERVICE_LOADED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTIC_SERVICE_LOADED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTIC_SERVICE_UNLOADED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTIC_SERVICE_UNLOADED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTIC_SERVICES_INITIALIZED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTIC_SERVICES_INITIALIZED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTIC_SERVICES_LOADED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTIC_SERVICES_LOADED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTIC_SERVICES_UNLOADED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTIC_SERVICES_UNLOADED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTIC_UNLOAD_MODULE {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTIC_UNLOAD_MODULE", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTIC_UNLOAD_SERVICE {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTIC_UNLOAD_SERVICE", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTIC_UNLOAD_SERVICES {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTIC_UNLOAD_SERVICES", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_CHECK_FOR_UPDATES_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_CHECK_FOR_UPDATES_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_CHECK_FOR_UPDATES_SUCCESS {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_CHECK_FOR_UPDATES_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_DIAGNOSTICS_REPORT_SUBMIT_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_DIAGNOSTICS_REPORT_SUBMIT_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_DISK_SPACE_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_DISK_SPACE_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_DISK_SPACE_SUCCESS {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_DISK_SPACE_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_DOWNLOAD_CENTER_ENDPOINT_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_DOWNLOAD_CENTER_ENDPOINT_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_DOWNLOAD_CENTER_ENDPOINT_SUCCESS {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_DOWNLOAD_CENTER_ENDPOINT_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_GUS_PASSWORD_INITIALIZED_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_GUS_PASSWORD_INITIALIZED_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_GUS_PASSWORD_INITIALIZED_SUCCESS {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_GUS_PASSWORD_INITIALIZED_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_INVENTORY_REPORT_SUBMIT_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_INVENTORY_REPORT_SUBMIT_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_INVENTORY_REPORT_SUBMIT_SUCCESS {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_INVENTORY_REPORT_SUBMIT_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_LICENSE_REFRESH_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_LICENSE_REFRESH_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_LICENSE_REFRESH_SUCCESS {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_LICENSE_REFRESH_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_MACHINE_REPORT_SUBMIT_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_MACHINE_REPORT_SUBMIT_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_MACHINE_REPORT_SUBMIT_SUCCESS {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_MACHINE_REPORT_SUBMIT_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_PROXY_CONFIGURED_AND_WORKING_FAILURE {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_PROXY_CONFIGURED_AND_WORKING_FAILURE", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_PROXY_CONFIGURED_AND_WORKING_SUCCESS {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_PROXY_CONFIGURED_AND_WORKING_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_REC_FIRMWARE_AUTHENTICATION_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_REC_FIRMWARE_AUTHENTICATION_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_REC_FIRMWARE_ENDPOINT_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_REC_FIRMWARE_ENDPOINT_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_REC_FIRMWARE_ENDPOINT_SUCCESS {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_REC_FIRMWARE_ENDPOINT_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_REC_FIRMWARE_SUBMIT_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_REC_FIRMWARE_SUBMIT_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_REC_FIRMWARE_SUBMIT_SUCCESS {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_REC_FIRMWARE_SUBMIT_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_REPORT_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_REPORT_EXCEPTION", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_REST_PASSWORD_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_REST_PASSWORD_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_REST_PASSWORD_SUCCESS {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_REST_PASSWORD_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_SC_LICENSE_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_SC_LICENSE_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_SC_LICENSE_SUCCESS {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_SC_LICENSE_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_SECURITY_CENTER_ACTIVATED_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_SECURITY_CENTER_ACTIVATED_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_SECURITY_CENTER_ACTIVATED_SUCCESS {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_SECURITY_CENTER_ACTIVATED_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_SYSTEM_REPORT_AUTHENTICATION_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_SYSTEM_REPORT_AUTHENTICATION_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_SUCCESS {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_SYSTEM_REPORT_SERVICE_UNAVAILABLE {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_SYSTEM_REPORT_SERVICE_UNAVAILABLE", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_TOOLTIP_MESSAGE {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_TOOLTIP_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_UPDATE_SERVICE_ENDPOINT_FAILED {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_UPDATE_SERVICE_ENDPOINT_FAILED", resourceCulture);
            }
        }
        
        public static string STE_DIAGNOSTICS_UPDATE_SERVICE_ENDPOINT_SUCCESS {
            get {
                return ResourceManager.GetString("STE_DIAGNOSTICS_UPDATE_SERVICE_ENDPOINT_SUCCESS", resourceCulture);
            }
        }
        
        public static string STE_DIRECTORY_NAME_OR_IP_MESSAGE {
            get {
                return ResourceManager.GetString("STE_DIRECTORY_NAME_OR_IP_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_DIRECTORY_NOT_RESPONDING {
            get {
                return ResourceManager.GetString("STE_DIRECTORY_NOT_RESPONDING", resourceCulture);
            }
        }
        
        public static string STE_DISABLE_BACKGROUND_CHECK_ALL_TOOLTIP {
            get {
                return ResourceManager.GetString("STE_DISABLE_BACKGROUND_CHECK_ALL_TOOLTIP", resourceCulture);
            }
        }
        
        public static string STE_DISABLE_BACKGROUND_CHECK_LOCAL_TOOLTIP {
            get {
                return ResourceManager.GetString("STE_DISABLE_BACKGROUND_CHECK_LOCAL_TOOLTIP", resourceCulture);
            }
        }
        
        public static string STE_DISABLE_BACKGROUND_CHECKS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_DISABLE_BACKGROUND_CHECKS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_DISPLAY_COLLECTION_POLICY_UPDATE_CHECK {
            get {
                return ResourceManager.GetString("STE_DISPLAY_COLLECTION_POLICY_UPDATE_CHECK", resourceCulture);
            }
        }
        
        public static string STE_DISPLAYED_MACHINES {
            get {
                return ResourceManager.GetString("STE_DISPLAYED_MACHINES", resourceCulture);
            }
        }
        
        public static string STE_DO_NOT_DOWNLOAD_MESSAGE {
            get {
                return ResourceManager.GetString("STE_DO_NOT_DOWNLOAD_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_DO_NOT_REFRESH_MESSAGE {
            get {
                return ResourceManager.GetString("STE_DO_NOT_REFRESH_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_DOMAIN_USERNAME_MESSAGE {
            get {
                return ResourceManager.GetString("STE_DOMAIN_USERNAME_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_DOWNLOAD_AND_INSTALL_MESSAGE {
            get {
                return ResourceManager.GetString("STE_DOWNLOAD_AND_INSTALL_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_DOWNLOAD_AND_INSTALL_PRODUCTS_TOOLTIP_MESSAGE {
            get {
                return ResourceManager.GetString("STE_DOWNLOAD_AND_INSTALL_PRODUCTS_TOOLTIP_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_DOWNLOAD_COMPLETE {
            get {
                return ResourceManager.GetString("STE_DOWNLOAD_COMPLETE", resourceCulture);
            }
        }
        
        public static string STE_DOWNLOAD_COMPLETED_MESSAGE {
            get {
                return ResourceManager.GetString("STE_DOWNLOAD_COMPLETED_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_DOWNLOAD_FOLDER_CANNOT_BE_EMPTY {
            get {
                return ResourceManager.GetString("STE_DOWNLOAD_FOLDER_CANNOT_BE_EMPTY", resourceCulture);
            }
        }
        
        public static string STE_DOWNLOAD_FOLDER_DOES_NOT_EXIST {
            get {
                return ResourceManager.GetString("STE_DOWNLOAD_FOLDER_DOES_NOT_EXIST", resourceCulture);
            }
        }
        
        public static string STE_DOWNLOAD_FOLDER_MESSAGE {
            get {
                return ResourceManager.GetString("STE_DOWNLOAD_FOLDER_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_DOWNLOAD_MESSAGE {
            get {
                return ResourceManager.GetString("STE_DOWNLOAD_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_DOWNLOAD_PRODUCTS_TOOLTIP_MESSAGE {
            get {
                return ResourceManager.GetString("STE_DOWNLOAD_PRODUCTS_TOOLTIP_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_DOWNLOADING_DONE_FOR_PEER {
            get {
                return ResourceManager.GetString("STE_DOWNLOADING_DONE_FOR_PEER", resourceCulture);
            }
        }
        
        public static string STE_DOWNLOADS_NOTIFICATIONS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_DOWNLOADS_NOTIFICATIONS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_DURING_MESSAGE {
            get {
                return ResourceManager.GetString("STE_DURING_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_END_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_END_INSTALLATION", resourceCulture);
            }
        }
        
        public static string STE_ENUM_VALUE_ARGUMENT_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_ENUM_VALUE_ARGUMENT_EXCEPTION", resourceCulture);
            }
        }
        
        public static string STE_ERROR_CRITICAL_INSTALLATION_FAILED {
            get {
                return ResourceManager.GetString("STE_ERROR_CRITICAL_INSTALLATION_FAILED", resourceCulture);
            }
        }
        
        public static string STE_ERROR_DISK_SPACE_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_ERROR_DISK_SPACE_INSTALLATION", resourceCulture);
            }
        }
        
        public static string STE_ERROR_DOWNLOAD_NOT_INSTALLABLE {
            get {
                return ResourceManager.GetString("STE_ERROR_DOWNLOAD_NOT_INSTALLABLE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_EMPTY_RECRUIT_MACHINE_INPUT {
            get {
                return ResourceManager.GetString("STE_ERROR_EMPTY_RECRUIT_MACHINE_INPUT", resourceCulture);
            }
        }
        
        public static string STE_ERROR_FETCHING_MACHINES_CERTIFICATES_FOR_RECRUITMENT_PROCESS {
            get {
                return ResourceManager.GetString("STE_ERROR_FETCHING_MACHINES_CERTIFICATES_FOR_RECRUITMENT_PROCESS", resourceCulture);
            }
        }
        
        public static string STE_ERROR_GETTING_LIST_OF_SERVERS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_ERROR_GETTING_LIST_OF_SERVERS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_GETTING_LIST_OF_WORKSTATIONS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_ERROR_GETTING_LIST_OF_WORKSTATIONS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_GETTING_UPDATES {
            get {
                return ResourceManager.GetString("STE_ERROR_GETTING_UPDATES", resourceCulture);
            }
        }
        
        public static string STE_ERROR_INVALID_ARGUMENT {
            get {
                return ResourceManager.GetString("STE_ERROR_INVALID_ARGUMENT", resourceCulture);
            }
        }
        
        public static string STE_ERROR_INVALID_ATTRIBUTE {
            get {
                return ResourceManager.GetString("STE_ERROR_INVALID_ATTRIBUTE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_INVALID_MAIN_GUSS_ADDRESS_A_NEW_ADDRESS_HAS_BEEN_FOUND {
            get {
                return ResourceManager.GetString("STE_ERROR_INVALID_MAIN_GUSS_ADDRESS_A_NEW_ADDRESS_HAS_BEEN_FOUND", resourceCulture);
            }
        }
        
        public static string STE_ERROR_INVALID_NUMBER_OF_PARAMETERS {
            get {
                return ResourceManager.GetString("STE_ERROR_INVALID_NUMBER_OF_PARAMETERS", resourceCulture);
            }
        }
        
        public static string STE_ERROR_INVALID_NUMBER_OF_SERVICE_INSTANCES {
            get {
                return ResourceManager.GetString("STE_ERROR_INVALID_NUMBER_OF_SERVICE_INSTANCES", resourceCulture);
            }
        }
        
        public static string STE_ERROR_INVALID_PARAMETER_AT_POSITION {
            get {
                return ResourceManager.GetString("STE_ERROR_INVALID_PARAMETER_AT_POSITION", resourceCulture);
            }
        }
        
        public static string STE_ERROR_INVALID_PARAMETER_TYPE {
            get {
                return ResourceManager.GetString("STE_ERROR_INVALID_PARAMETER_TYPE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_INVALID_REQUEST {
            get {
                return ResourceManager.GetString("STE_ERROR_INVALID_REQUEST", resourceCulture);
            }
        }
        
        public static string STE_ERROR_MAIN_GUS_ADDRESS_CANNOT_BE_EMPTY {
            get {
                return ResourceManager.GetString("STE_ERROR_MAIN_GUS_ADDRESS_CANNOT_BE_EMPTY", resourceCulture);
            }
        }
        
        public static string STE_ERROR_MASTER_GUS_PARAMETERS_ON_CHANGE {
            get {
                return ResourceManager.GetString("STE_ERROR_MASTER_GUS_PARAMETERS_ON_CHANGE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_NEW_GUS_PASSWORD_CANNOT_BE_THE_SAME_AS_CURRENT {
            get {
                return ResourceManager.GetString("STE_ERROR_NEW_GUS_PASSWORD_CANNOT_BE_THE_SAME_AS_CURRENT", resourceCulture);
            }
        }
        
        public static string STE_ERROR_NOT_MASTER {
            get {
                return ResourceManager.GetString("STE_ERROR_NOT_MASTER", resourceCulture);
            }
        }
        
        public static string STE_ERROR_OCCURED_WHILE_REPLACING_MACHINE_CERTIFICATE {
            get {
                return ResourceManager.GetString("STE_ERROR_OCCURED_WHILE_REPLACING_MACHINE_CERTIFICATE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_PREREQUISITE_INSTALLATION_FAILED {
            get {
                return ResourceManager.GetString("STE_ERROR_PREREQUISITE_INSTALLATION_FAILED", resourceCulture);
            }
        }
        
        public static string STE_ERROR_PREREQUISITE_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_ERROR_PREREQUISITE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string STE_ERROR_PREREQUISITE_NOT_UP_TO_DATE {
            get {
                return ResourceManager.GetString("STE_ERROR_PREREQUISITE_NOT_UP_TO_DATE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_RECRUITING_MACHINE {
            get {
                return ResourceManager.GetString("STE_ERROR_RECRUITING_MACHINE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_SETTING_AUTHENTIFICATION {
            get {
                return ResourceManager.GetString("STE_ERROR_SETTING_AUTHENTIFICATION", resourceCulture);
            }
        }
        
        public static string STE_ERROR_UNABLE_TO_FIND_MACHINE {
            get {
                return ResourceManager.GetString("STE_ERROR_UNABLE_TO_FIND_MACHINE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_UNABLE_TO_REPLACE_MACHINE_CERTIFICATE {
            get {
                return ResourceManager.GetString("STE_ERROR_UNABLE_TO_REPLACE_MACHINE_CERTIFICATE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_VALIDATING_SECURITY_CENTER_LICENSE {
            get {
                return ResourceManager.GetString("STE_ERROR_VALIDATING_SECURITY_CENTER_LICENSE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_WHILE_RETRIEVING_SC_DIRECTORY_STATUS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_ERROR_WHILE_RETRIEVING_SC_DIRECTORY_STATUS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_WHILE_SAVING_AVAILABILITY_OF_THIS_WORKSTATION_TO_OTHER_PEERS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_ERROR_WHILE_SAVING_AVAILABILITY_OF_THIS_WORKSTATION_TO_OTHER_PEERS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_WHILE_SAVING_BACKGROUND_CHECK_PERMISSIONS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_ERROR_WHILE_SAVING_BACKGROUND_CHECK_PERMISSIONS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_WHILE_SAVING_CONFIGURATION_MESSAGE {
            get {
                return ResourceManager.GetString("STE_ERROR_WHILE_SAVING_CONFIGURATION_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_WHILE_SAVING_DOWNLOAD_FOLDER_MESSAGE {
            get {
                return ResourceManager.GetString("STE_ERROR_WHILE_SAVING_DOWNLOAD_FOLDER_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_WHILE_SAVING_LANTEDOR_SECURITY_CENTER_CREDENTIALS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_ERROR_WHILE_SAVING_LANTEDOR_SECURITY_CENTER_CREDENTIALS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_WHILE_SAVING_LOG_CONFIGURATION_MESSAGE {
            get {
                return ResourceManager.GetString("STE_ERROR_WHILE_SAVING_LOG_CONFIGURATION_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_WHILE_SAVING_PEER_CONFIGURATION_MESSAGE {
            get {
                return ResourceManager.GetString("STE_ERROR_WHILE_SAVING_PEER_CONFIGURATION_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_WHILE_VALIDATING_CREDENTIALS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_ERROR_WHILE_VALIDATING_CREDENTIALS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_ERROR_WHILE_VERIFYING_IS_UPDATE_DOWNLOADED {
            get {
                return ResourceManager.GetString("STE_ERROR_WHILE_VERIFYING_IS_UPDATE_DOWNLOADED", resourceCulture);
            }
        }
        
        public static string STE_ERRORS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_ERRORS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_EXPORT_ALL_TO_CSV_MESSAGE {
            get {
                return ResourceManager.GetString("STE_EXPORT_ALL_TO_CSV_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_EXTERNAL_PROXY_SET_CLIENT_HEADER {
            get {
                return ResourceManager.GetString("STE_EXTERNAL_PROXY_SET_CLIENT_HEADER", resourceCulture);
            }
        }
        
        public static string STE_FAIL_UPDATE_PASSWORD_NOT_SECURE {
            get {
                return ResourceManager.GetString("STE_FAIL_UPDATE_PASSWORD_NOT_SECURE", resourceCulture);
            }
        }
        
        public static string STE_FAILED_CHECK_FOR_UPDATES {
            get {
                return ResourceManager.GetString("STE_FAILED_CHECK_FOR_UPDATES", resourceCulture);
            }
        }
        
        public static string STE_FAILED_CREDENTIALS_VALIDATION {
            get {
                return ResourceManager.GetString("STE_FAILED_CREDENTIALS_VALIDATION", resourceCulture);
            }
        }
        
        public static string STE_FAILED_EXTRACT_INSTALLER {
            get {
                return ResourceManager.GetString("STE_FAILED_EXTRACT_INSTALLER", resourceCulture);
            }
        }
        
        public static string STE_FAILED_TO_CHECK_FOR_UPDATES_SLAVES {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_CHECK_FOR_UPDATES_SLAVES", resourceCulture);
            }
        }
        
        public static string STE_FAILED_TO_DOWNLOAD_CSV {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_DOWNLOAD_CSV", resourceCulture);
            }
        }
        
        public static string STE_FAILED_TO_HIDE_FILE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_HIDE_FILE", resourceCulture);
            }
        }
        
        public static string STE_FAILED_TO_REPLACE_CERTIFICATES {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_REPLACE_CERTIFICATES", resourceCulture);
            }
        }
        
        public static string STE_FAILED_TO_RETRIEVE_ADDITIONAL_INFORMATION_FOR_THE_PRODUCTS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_ADDITIONAL_INFORMATION_FOR_THE_PRODUCTS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_FAILED_TO_RETRIEVE_AVAILABILITY_OF_THIS_WORKSTATION_TO_OTHER_PEERS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_AVAILABILITY_OF_THIS_WORKSTATION_TO_OTHER_PEERS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_FAILED_TO_RETRIEVE_BACKGROUND_CHECK_PERMISSIONS_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_BACKGROUND_CHECK_PERMISSIONS_MESSAGE", resourceCulture);
            }
        }
        
        public static string STE_FAILED_TO_RETRIEVE_CURRENT_SERVICE_USER_MESSAGE {
            get {
                return ResourceManager.GetString("STE_FAILED_TO_RETRIEVE_CURRENT_SERVICE_USER_MESSAGE", resourceCulture);
            }
        }
    }
}
