namespace TelroTo.Common.Resources {
    public partial class CommonResources {
        
        /// <summary>
        ///   Looks up a localized string similar to Software Installation completed with error..
        /// </summary>
        public static string STE_LOG_SOFTWARE_INSTALLATION_COMPLETED_WITH_ERROR {
            get {
                return ResourceManager.GetString("STE_LOG_SOFTWARE_INSTALLATION_COMPLETED_WITH_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Software installation failed due to undefined command-line arguments..
        /// </summary>
        public static string STE_LOG_SOFTWARE_INSTALLATION_MISSING_PARAMETERS {
            get {
                return ResourceManager.GetString("STE_LOG_SOFTWARE_INSTALLATION_MISSING_PARAMETERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to downlaod leader returned ..
        /// </summary>
        public static string STE_LOG_START_DOWNLOAD_COMPLETED {
            get {
                return ResourceManager.GetString("STE_LOG_START_DOWNLOAD_COMPLETED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start self update failed..
        /// </summary>
        public static string STE_LOG_START_SELF_UPDATE_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_START_SELF_UPDATE_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to start updater service..
        /// </summary>
        public static string STE_LOG_START_UPDATE_SERVICE_FAIL {
            get {
                return ResourceManager.GetString("STE_LOG_START_UPDATE_SERVICE_FAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Started download .
        /// </summary>
        public static string STE_LOG_STARTED_DOWLOAD {
            get {
                return ResourceManager.GetString("STE_LOG_STARTED_DOWLOAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting auto updates..
        /// </summary>
        public static string STE_LOG_STARTING_AUTO_UPDATES {
            get {
                return ResourceManager.GetString("STE_LOG_STARTING_AUTO_UPDATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting detection of installations.
        /// </summary>
        public static string STE_LOG_STARTING_DETECTION_OF_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_LOG_STARTING_DETECTION_OF_INSTALLATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting download from peers...
        /// </summary>
        public static string STE_LOG_STARTING_DOWNLOAD_FROM_PEER {
            get {
                return ResourceManager.GetString("STE_LOG_STARTING_DOWNLOAD_FROM_PEER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting lantedor server ....
        /// </summary>
        public static string STE_LOG_STARTING_LANTEDOR_SERVER {
            get {
                return ResourceManager.GetString("STE_LOG_STARTING_LANTEDOR_SERVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting Installation.
        /// </summary>
        public static string STE_LOG_STARTING_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_LOG_STARTING_INSTALLATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting maintenance master.
        /// </summary>
        public static string STE_LOG_STARTING_MAINTENANCE_MASTER {
            get {
                return ResourceManager.GetString("STE_LOG_STARTING_MAINTENANCE_MASTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting on .
        /// </summary>
        public static string STE_LOG_STARTING_ON {
            get {
                return ResourceManager.GetString("STE_LOG_STARTING_ON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting Self update with following parameters .
        /// </summary>
        public static string STE_LOG_STARTING_SELF_UPDATER_WITH_FOLLOWING {
            get {
                return ResourceManager.GetString("STE_LOG_STARTING_SELF_UPDATER_WITH_FOLLOWING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting ....
        /// </summary>
        public static string STE_LOG_STARTING_X {
            get {
                return ResourceManager.GetString("STE_LOG_STARTING_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting installation with args .
        /// </summary>
        public static string STE_LOG_STATING_INSTALLATION_WITH_ARGS {
            get {
                return ResourceManager.GetString("STE_LOG_STATING_INSTALLATION_WITH_ARGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting self update.
        /// </summary>
        public static string STE_LOG_STATING_SELF_UPDATE {
            get {
                return ResourceManager.GetString("STE_LOG_STATING_SELF_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting self updater.
        /// </summary>
        public static string STE_LOG_STATING_SELF_UPDATER {
            get {
                return ResourceManager.GetString("STE_LOG_STATING_SELF_UPDATER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop maintenance schedule new sc mode.
        /// </summary>
        public static string STE_LOG_STOP_MAINTENANCE_SCHEDULE_NEW_SC_MODE {
            get {
                return ResourceManager.GetString("STE_LOG_STOP_MAINTENANCE_SCHEDULE_NEW_SC_MODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stopping ....
        /// </summary>
        public static string STE_LOG_STOPPING_X {
            get {
                return ResourceManager.GetString("STE_LOG_STOPPING_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Submit installation result.
        /// </summary>
        public static string STE_LOG_SUBMIT_INSTALLATION_RESULT {
            get {
                return ResourceManager.GetString("STE_LOG_SUBMIT_INSTALLATION_RESULT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Submit installation results on base address .
        /// </summary>
        public static string STE_LOG_SUBMIT_INSTALLATION_RESULTS_BASE_ADDRESS {
            get {
                return ResourceManager.GetString("STE_LOG_SUBMIT_INSTALLATION_RESULTS_BASE_ADDRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Suspend download failed..
        /// </summary>
        public static string STE_LOG_SUSPEND_DOWNLOAD_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_SUSPEND_DOWNLOAD_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System expired.
        /// </summary>
        public static string STE_LOG_SYSTEM_EXPIRED {
            get {
                return ResourceManager.GetString("STE_LOG_SYSTEM_EXPIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System expired but conserve system id.
        /// </summary>
        public static string STE_LOG_SYSTEM_EXPIRED_SYSTEM_ID_CONSERVED {
            get {
                return ResourceManager.GetString("STE_LOG_SYSTEM_EXPIRED_SYSTEM_ID_CONSERVED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System id server base address .
        /// </summary>
        public static string STE_LOG_SYSTEM_ID_SERVER_ADMIN_REST {
            get {
                return ResourceManager.GetString("STE_LOG_SYSTEM_ID_SERVER_ADMIN_REST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh was not executed.
        /// </summary>
        public static string STE_LOG_SYSTEM_REFRESH_NOT_EXECUTED {
            get {
                return ResourceManager.GetString("STE_LOG_SYSTEM_REFRESH_NOT_EXECUTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System restart failed.
        /// </summary>
        public static string STE_LOG_SYSTEM_RESTART_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_SYSTEM_RESTART_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigger maintenance server.
        /// </summary>
        public static string STE_LOG_TRIGGER_MAINTENANCE_SERVER {
            get {
                return ResourceManager.GetString("STE_LOG_TRIGGER_MAINTENANCE_SERVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Un installing msiexec.
        /// </summary>
        public static string STE_LOG_UN_INSTALLING_MSIEXEC {
            get {
                return ResourceManager.GetString("STE_LOG_UN_INSTALLING_MSIEXEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to load.
        /// </summary>
        public static string STE_LOG_UNABLE_TO_LOAD {
            get {
                return ResourceManager.GetString("STE_LOG_UNABLE_TO_LOAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to unable to validate the server certificate https.
        /// </summary>
        public static string STE_LOG_UNABLE_TO_VALIDATE_HTTPS {
            get {
                return ResourceManager.GetString("STE_LOG_UNABLE_TO_VALIDATE_HTTPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unhandled error during extraction.
        /// </summary>
        public static string STE_LOG_UNHANDLED_ERROR_EXTRACTION {
            get {
                return ResourceManager.GetString("STE_LOG_UNHANDLED_ERROR_EXTRACTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uninstall failed with code .
        /// </summary>
        public static string STE_LOG_UNINSTALL_FAILED_WITH_CODE {
            get {
                return ResourceManager.GetString("STE_LOG_UNINSTALL_FAILED_WITH_CODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unzip gpack failed with exception.
        /// </summary>
        public static string STE_LOG_UNZIP_GPACK_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_LOG_UNZIP_GPACK_EXCEPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to update is already applied.
        /// </summary>
        public static string STE_LOG_UPDATE_ALREADY_APPLIED {
            get {
                return ResourceManager.GetString("STE_LOG_UPDATE_ALREADY_APPLIED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update GUS did not resume..
        /// </summary>
        public static string STE_LOG_UPDATE_GUS_DID_NOT_RESUME {
            get {
                return ResourceManager.GetString("STE_LOG_UPDATE_GUS_DID_NOT_RESUME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to update is not applicable to system.
        /// </summary>
        public static string STE_LOG_UPDATE_NOT_APPLICABLE {
            get {
                return ResourceManager.GetString("STE_LOG_UPDATE_NOT_APPLICABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to update service service end point failed .
        /// </summary>
        public static string STE_LOG_UPDATE_SERVICE_ENDPOINT_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_UPDATE_SERVICE_ENDPOINT_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updated for maintenance.
        /// </summary>
        public static string STE_LOG_UPDATED_FOR_MAINTENANCE {
            get {
                return ResourceManager.GetString("STE_LOG_UPDATED_FOR_MAINTENANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updater parameters serialization failed with something bad.
        /// </summary>
        public static string STE_LOG_UPDATER_PARAMETERS_SERIALIZATION_FAIL {
            get {
                return ResourceManager.GetString("STE_LOG_UPDATER_PARAMETERS_SERIALIZATION_FAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updater start failed..
        /// </summary>
        public static string STE_LOG_UPDATER_START_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_UPDATER_START_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updates Detected.
        /// </summary>
        public static string STE_LOG_UPDATES_DETECTED {
            get {
                return ResourceManager.GetString("STE_LOG_UPDATES_DETECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid gpack signature.
        /// </summary>
        public static string STE_LOG_VALID_GPACK_SIGNATURE {
            get {
                return ResourceManager.GetString("STE_LOG_VALID_GPACK_SIGNATURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validate available update before maintenance.
        /// </summary>
        public static string STE_LOG_VALIDATE_AVAILABLE_UPDATE_B4_MAINTENANCE {
            get {
                return ResourceManager.GetString("STE_LOG_VALIDATE_AVAILABLE_UPDATE_B4_MAINTENANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validate installation.
        /// </summary>
        public static string STE_LOG_VALIDATE_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_LOG_VALIDATE_INSTALLATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validating gpack signature.
        /// </summary>
        public static string STE_LOG_VALIDATING_GPACK_SIGNATURE {
            get {
                return ResourceManager.GetString("STE_LOG_VALIDATING_GPACK_SIGNATURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validating sc license.
        /// </summary>
        public static string STE_LOG_VALIDATING_SC_LICENSE {
            get {
                return ResourceManager.GetString("STE_LOG_VALIDATING_SC_LICENSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation for item ({0}) ({1}) returned ({2}) .
        /// </summary>
        public static string STE_LOG_VALIDATION_FOR_ITEM {
            get {
                return ResourceManager.GetString("STE_LOG_VALIDATION_FOR_ITEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to validation for listening ports.
        /// </summary>
        public static string STE_LOG_VALIDATION_LISTENING_PORTS {
            get {
                return ResourceManager.GetString("STE_LOG_VALIDATION_LISTENING_PORTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation running services result..
        /// </summary>
        public static string STE_LOG_VALIDATION_RUNNING_SERVICES_RESULT {
            get {
                return ResourceManager.GetString("STE_LOG_VALIDATION_RUNNING_SERVICES_RESULT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to validation service name database .
        /// </summary>
        public static string STE_LOG_VALIDATION_SERVICE_NAME_DATABASE {
            get {
                return ResourceManager.GetString("STE_LOG_VALIDATION_SERVICE_NAME_DATABASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verifying GPACK peers.
        /// </summary>
        public static string STE_LOG_VERIFYING_GPACK_PEERS {
            get {
                return ResourceManager.GetString("STE_LOG_VERIFYING_GPACK_PEERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wait for self updater timed out after 30 seconds.
        /// </summary>
        public static string STE_LOG_WAIT_FOR_SELF_UPDATER_TIMED_OUT {
            get {
                return ResourceManager.GetString("STE_LOG_WAIT_FOR_SELF_UPDATER_TIMED_OUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting for directory.
        /// </summary>
        public static string STE_LOG_WAITING_DIRECTORY {
            get {
                return ResourceManager.GetString("STE_LOG_WAITING_DIRECTORY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting for sever admin.
        /// </summary>
        public static string STE_LOG_WAITING_FOR_SERVER_ADMIN {
            get {
                return ResourceManager.GetString("STE_LOG_WAITING_FOR_SERVER_ADMIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting for service.
        /// </summary>
        public static string STE_LOG_WAITING_SERVER_ADMIN {
            get {
                return ResourceManager.GetString("STE_LOG_WAITING_SERVER_ADMIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web api host .
        /// </summary>
        public static string STE_LOG_WEB_API_HOST {
            get {
                return ResourceManager.GetString("STE_LOG_WEB_API_HOST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to web client download failed .
        /// </summary>
        public static string STE_LOG_WEB_CLIENT_DOWNLOAD_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_WEB_CLIENT_DOWNLOAD_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to windows service does not exist.
        /// </summary>
        public static string STE_LOG_WINDOWS_SERVICE_DOES_NOT_EXIST {
            get {
                return ResourceManager.GetString("STE_LOG_WINDOWS_SERVICE_DOES_NOT_EXIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to windows service was not found.
        /// </summary>
        public static string STE_LOG_WINDOWS_SERVICE_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_LOG_WINDOWS_SERVICE_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to windows service start timedout.
        /// </summary>
        public static string STE_LOG_WINDOWS_SERVICE_START_TIMEDOUT {
            get {
                return ResourceManager.GetString("STE_LOG_WINDOWS_SERVICE_START_TIMEDOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows update installation require reboot.
        /// </summary>
        public static string STE_LOG_WINDOWS_UPDATE_INSTALLATION_REQUIRE_REBOOT {
            get {
                return ResourceManager.GetString("STE_LOG_WINDOWS_UPDATE_INSTALLATION_REQUIRE_REBOOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zip exception.
        /// </summary>
        public static string STE_LOG_ZIP_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_LOG_ZIP_EXCEPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logout from Security Center.
        /// </summary>
        public static string STE_LOGOUT_MESSAGE {
            get {
                return ResourceManager.GetString("STE_LOGOUT_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logs Folder cannot be empty.
        /// </summary>
        public static string STE_LOGS_FOLDER_CANNOT_BE_EMPTY {
            get {
                return ResourceManager.GetString("STE_LOGS_FOLDER_CANNOT_BE_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The logs directory doesn&apos;t exist.
        /// </summary>
        public static string STE_LOGS_FOLDER_DOES_NOT_EXIST {
            get {
                return ResourceManager.GetString("STE_LOGS_FOLDER_DOES_NOT_EXIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to &quot;Recording\Log request\File Folder&quot; to change the location..
        /// </summary>
        public static string STE_LOGS_FOLDER_MESSAGE {
            get {
                return ResourceManager.GetString("STE_LOGS_FOLDER_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log retention period in month(s) cannot be empty.
        /// </summary>
        public static string STE_LOGS_RETENTION_PERIOD_CANNOT_BE_EMPTY {
            get {
                return ResourceManager.GetString("STE_LOGS_RETENTION_PERIOD_CANNOT_BE_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Installation Completed.
        /// </summary>
        public static string STE_LOT_INSTALLATION_COMPLETED {
            get {
                return ResourceManager.GetString("STE_LOT_INSTALLATION_COMPLETED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This server is no longer enrolled..
        /// </summary>
        public static string STE_MACHINE_GUS_OFFLINE {
            get {
                return ResourceManager.GetString("STE_MACHINE_GUS_OFFLINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enrollment has been reset .
        /// </summary>
        public static string STE_MACHINE_GUS_OFFLINE_SHORT {
            get {
                return ResourceManager.GetString("STE_MACHINE_GUS_OFFLINE_SHORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please verify the password you entered is correct..
        /// </summary>
        public static string STE_MACHINE_GUS_WRONG_PASSWORD {
            get {
                return ResourceManager.GetString("STE_MACHINE_GUS_WRONG_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to find machine.
        /// </summary>
        public static string STE_MACHINE_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_MACHINE_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report collection policy turned off.
        /// </summary>
        public static string STE_MACHINE_REPORT_COLLECTION_POLICY_OFF {
            get {
                return ResourceManager.GetString("STE_MACHINE_REPORT_COLLECTION_POLICY_OFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error timer elapsed.
        /// </summary>
        public static string STE_MACHINE_REPORT_ERROR_TIMER_ELAPSED {
            get {
                return ResourceManager.GetString("STE_MACHINE_REPORT_ERROR_TIMER_ELAPSED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An exception error occurred.
        /// </summary>
        public static string STE_MACHINE_REPORT_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_MACHINE_REPORT_EXCEPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gathered data was submitted to web service.
        /// </summary>
        public static string STE_MACHINE_REPORT_GATHERED_SUBMIT {
            get {
                return ResourceManager.GetString("STE_MACHINE_REPORT_GATHERED_SUBMIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to send the machine report because the web API is not running as a GUS master..
        /// </summary>
        public static string STE_MACHINE_REPORT_GUS_NOT_MASTER {
            get {
                return ResourceManager.GetString("STE_MACHINE_REPORT_GUS_NOT_MASTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine report needed. calling rest api.
        /// </summary>
        public static string STE_MACHINE_REPORT_NEEDED_CALLING_REST {
            get {
                return ResourceManager.GetString("STE_MACHINE_REPORT_NEEDED_CALLING_REST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine report needed. creating flag file has failed.
        /// </summary>
        public static string STE_MACHINE_REPORT_NEEDED_FAILED {
            get {
                return ResourceManager.GetString("STE_MACHINE_REPORT_NEEDED_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine report not needed. Already sent once.
        /// </summary>
        public static string STE_MACHINE_REPORT_NOT_NEEDED {
            get {
                return ResourceManager.GetString("STE_MACHINE_REPORT_NOT_NEEDED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security Center is not eligible to receive a machine report.
        /// </summary>
        public static string STE_MACHINE_REPORT_SC_NOT_ELIGIBLE {
            get {
                return ResourceManager.GetString("STE_MACHINE_REPORT_SC_NOT_ELIGIBLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine report was sent to web service.
        /// </summary>
        public static string STE_MACHINE_REPORT_SENT_TO_WEB_SERVICE {
            get {
                return ResourceManager.GetString("STE_MACHINE_REPORT_SENT_TO_WEB_SERVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unexpected response code received from web service.
        /// </summary>
        public static string STE_MACHINE_REPORT_UNEXPECTED_STATUS_CODE {
            get {
                return ResourceManager.GetString("STE_MACHINE_REPORT_UNEXPECTED_STATUS_CODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machines.
        /// </summary>
        public static string STE_MACHINES_MESSAGE {
            get {
                return ResourceManager.GetString("STE_MACHINES_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Administration web address where users can use GUS features.
        /// </summary>
        public static string STE_MAIN_GUS_ADDRESS_TOOLTIP_MESSAGE {
            get {
                return ResourceManager.GetString("STE_MAIN_GUS_ADDRESS_TOOLTIP_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A new version is required on this GUS server. Please click on the &apos;Force Check&apos; or (&apos;Install it in offline mode&apos;).
        /// </summary>
        public static string STE_MAIN_GUS_REQUIRES_UPDATE {
            get {
                return ResourceManager.GetString("STE_MAIN_GUS_REQUIRES_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A new version is required on this server in order to manage enrolled GUS.
        /// </summary>
        public static string STE_MAIN_OUT_OF_DATE_REQUIRES_UPDATE {
            get {
                return ResourceManager.GetString("STE_MAIN_OUT_OF_DATE_REQUIRES_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updates available. Restart GUS to install..
        /// </summary>
        public static string STE_MAIN_REQUIRES_UPDATE {
            get {
                return ResourceManager.GetString("STE_MAIN_REQUIRES_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update(s) will automatically be installed when GUS restarts.
        /// </summary>
        public static string STE_MAIN_REQUIRES_UPDATE_SHORT_MESSAGE {
            get {
                return ResourceManager.GetString("STE_MAIN_REQUIRES_UPDATE_SHORT_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make sure the user is a member of administrators group..
        /// </summary>
        public static string STE_MAKE_SURE_THE_USER_IS_A_MEMBER_OF_ADMINISTRATORS_GROUP_MESSAGE {
            get {
                return ResourceManager.GetString("STE_MAKE_SURE_THE_USER_IS_A_MEMBER_OF_ADMINISTRATORS_GROUP_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mandatory.
        /// </summary>
        public static string STE_MANDATORY {
            get {
                return ResourceManager.GetString("STE_MANDATORY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting this update ignores important updates that will have an impact on the Health and Connection Status values..
        /// </summary>
        public static string STE_MANDATORY_UPDATE_MESSAGE {
            get {
                return ResourceManager.GetString("STE_MANDATORY_UPDATE_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual.
        /// </summary>
        public static string STE_MANUAL {
            get {
                return ResourceManager.GetString("STE_MANUAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update of a GUS is required before enroll servers..
        /// </summary>
        public static string STE_MASTER_GUS_UPDATE_REQUIRED {
            get {
                return ResourceManager.GetString("STE_MASTER_GUS_UPDATE_REQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string STE_MESSAGE_ADD_ACTION {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ADD_ACTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to add {0} to the authorization list?.
        /// </summary>
        public static string STE_MESSAGE_ADD_CONFIRMATION {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ADD_CONFIRMATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} was added to the authorization list.
        /// </summary>
        public static string STE_MESSAGE_ADDED {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ADDED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adding {0}....
        /// </summary>
        public static string STE_MESSAGE_ADDING {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ADDING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred. Please contact your system administrator.
        /// </summary>
        public static string STE_MESSAGE_AN_ERROR_OCCURRED {
            get {
                return ResourceManager.GetString("STE_MESSAGE_AN_ERROR_OCCURRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are your sure you want to enroll {0}?.
        /// </summary>
        public static string STE_MESSAGE_ARE_YOU_SURE_YOU_WANT_TO_ENROLL_MACHINES {
            get {
                return ResourceManager.GetString("STE_MESSAGE_ARE_YOU_SURE_YOU_WANT_TO_ENROLL_MACHINES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid credentials..
        /// </summary>
        public static string STE_MESSAGE_AUTHENTICATION_INVALID_CREDENTIALS {
            get {
                return ResourceManager.GetString("STE_MESSAGE_AUTHENTICATION_INVALID_CREDENTIALS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security Center GUS integration is disabled..
        /// </summary>
        public static string STE_MESSAGE_AUTHENTICATION_SC_GUS_INTEGRATION_IS_DISABLED {
            get {
                return ResourceManager.GetString("STE_MESSAGE_AUTHENTICATION_SC_GUS_INTEGRATION_IS_DISABLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsupported grant_type..
        /// </summary>
        public static string STE_MESSAGE_AUTHENTICATION_UNSUPPORTED_GRANT_TYPE {
            get {
                return ResourceManager.GetString("STE_MESSAGE_AUTHENTICATION_UNSUPPORTED_GRANT_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server address {0} already exists for {1}.
        /// </summary>
        public static string STE_MESSAGE_CANNOT_ADD_ALREADY_EXISTING_SERVER_ADDRESS_FORMAT {
            get {
                return ResourceManager.GetString("STE_MESSAGE_CANNOT_ADD_ALREADY_EXISTING_SERVER_ADDRESS_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot add empty server address..
        /// </summary>
        public static string STE_MESSAGE_CANNOT_ADD_EMPTY_SERVER_ADDRESS {
            get {
                return ResourceManager.GetString("STE_MESSAGE_CANNOT_ADD_EMPTY_SERVER_ADDRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot add proxy with empty characters..
        /// </summary>
        public static string STE_MESSAGE_CANNOT_ADD_PROXY_WITH_EMPTY_CHARACTERS {
            get {
                return ResourceManager.GetString("STE_MESSAGE_CANNOT_ADD_PROXY_WITH_EMPTY_CHARACTERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot add server address with empty characters..
        /// </summary>
        public static string STE_MESSAGE_CANNOT_ADD_SERVER_ADDRESS_WITH_EMPTY_CHARACTERS {
            get {
                return ResourceManager.GetString("STE_MESSAGE_CANNOT_ADD_SERVER_ADDRESS_WITH_EMPTY_CHARACTERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting the proxy may have an impact on the GUS connection status. Are you sure you want to delete the selected proxy?.
        /// </summary>
        public static string STE_MESSAGE_CONFIRM_DELETE_PROXY {
            get {
                return ResourceManager.GetString("STE_MESSAGE_CONFIRM_DELETE_PROXY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting GUS server addresses may result in a loss of visibility for your systems health and connection status. Are you sure you want to delete the selected address(es)?.
        /// </summary>
        public static string STE_MESSAGE_CONFIRM_DELETE_SERVER_ADDRESSES {
            get {
                return ResourceManager.GetString("STE_MESSAGE_CONFIRM_DELETE_SERVER_ADDRESSES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting this update selection ignores, for all purposes, the selected update(s).
        ///Are you sure you want to delete this update selection?.
        /// </summary>
        public static string STE_MESSAGE_CONFIRM_DELETE_UPDATE_SELECTION {
            get {
                return ResourceManager.GetString("STE_MESSAGE_CONFIRM_DELETE_UPDATE_SELECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Any current operation on this server will be interrupted.
        ///Are you sure you want to start an update on {0}?.
        /// </summary>
        public static string STE_MESSAGE_CONFIRM_START_UPDATE_REMOTE_MACHINE {
            get {
                return ResourceManager.GetString("STE_MESSAGE_CONFIRM_START_UPDATE_REMOTE_MACHINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please connect to master GUS before adding enrollment..
        /// </summary>
        public static string STE_MESSAGE_CONNECT_TO_MAIN_GUS_TO_ADD_ENROLLMENT {
            get {
                return ResourceManager.GetString("STE_MESSAGE_CONNECT_TO_MAIN_GUS_TO_ADD_ENROLLMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete GUS URLs.
        /// </summary>
        public static string STE_MESSAGE_DELETE_SERVER_ADDRESSES {
            get {
                return ResourceManager.GetString("STE_MESSAGE_DELETE_SERVER_ADDRESSES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update selection to &apos;Ignore for All Purposes&apos;.
        /// </summary>
        public static string STE_MESSAGE_DELETE_UPDATE_SELECTION_PURPOSE {
            get {
                return ResourceManager.GetString("STE_MESSAGE_DELETE_UPDATE_SELECTION_PURPOSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting the proxy may have an impact on the GUS connection status.
        ///Are you sure you want to delete the selected proxy?.
        /// </summary>
        public static string STE_MESSAGE_DELETE_WEB_PROXY_CONFIRMATION {
            get {
                return ResourceManager.GetString("STE_MESSAGE_DELETE_WEB_PROXY_CONFIRMATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable feature in the Server Management task to remove GUS integration.
        /// </summary>
        public static string STE_MESSAGE_DISABLE_FEATURE_TO_REMOVE_GUS_INTEGRATION_IN_SC {
            get {
                return ResourceManager.GetString("STE_MESSAGE_DISABLE_FEATURE_TO_REMOVE_GUS_INTEGRATION_IN_SC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Username must be in DOMAIN\Username format..
        /// </summary>
        public static string STE_MESSAGE_DOMAIN_USERNAME_INVALID {
            get {
                return ResourceManager.GetString("STE_MESSAGE_DOMAIN_USERNAME_INVALID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please provide username in DOMAIN\Username format.
        /// </summary>
        public static string STE_MESSAGE_DOMAIN_USERNAME_MUST_BE_PROVIDED {
            get {
                return ResourceManager.GetString("STE_MESSAGE_DOMAIN_USERNAME_MUST_BE_PROVIDED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to change password..
        /// </summary>
        public static string STE_MESSAGE_FAILED_CHANGE_PASSWORD {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_CHANGE_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occured while attempting to authorize the machine{0} {1}.
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_APPROVE_MACHINE {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_APPROVE_MACHINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is already enrolled..
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_ALREADY_ENROLLED {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_ALREADY_ENROLLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It seems that {0} is no longer enrolled..
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_INVALID_CERTIFICATE {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_INVALID_CERTIFICATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is not connected at the moment..
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_NOT_CONNECTED {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_NOT_CONNECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} refused to authorize this GUS..
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_REJECTED {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_REJECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unknown error occured.
        ///{0}.
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_APPROVE_MACHINES {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_APPROVE_MACHINES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to change password because passwords do not match..
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_CHANGE_GUS_PASSWORD_NEWPASSWORD_MISMATCH {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_CHANGE_GUS_PASSWORD_NEWPASSWORD_MISMATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to change password because the current value is wrong..
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_CHANGE_GUS_PASSWORD_WRONG_PASSWORD {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_CHANGE_GUS_PASSWORD_WRONG_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to delete update selection..
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_DELETE_UPDATE_SELECTION {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_DELETE_UPDATE_SELECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occured while attempting to initialize the enrollment..
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_INITIALIZE_ENROLLMENT {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_INITIALIZE_ENROLLMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation failed because a password is already set..
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_ALREADY_SET {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_ALREADY_SET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation failed in the current mode..
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_INVALID_GUS_MODE {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_INVALID_GUS_MODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to set password. Please try again!.
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_INITIALIZE_PASSWORD {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_INITIALIZE_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occured while loading the certificates..
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_LOAD_CERTIFICATES {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_LOAD_CERTIFICATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to process machine enrollment request because the requester is invalid..
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_PROCESS_MACHINE_REQUEST_INVALID_REQUESTER {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_PROCESS_MACHINE_REQUEST_INVALID_REQUESTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to process machine enrollment request because this operation is supported only on the master machine..
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_PROCESS_MACHINE_REQUEST_ON_MASTER {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_PROCESS_MACHINE_REQUEST_ON_MASTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while attempting to recruit machines..
        /// </summary>
        public static string STE_MESSAGE_FAILED_TO_RECRUIT_MACHINES {
            get {
                return ResourceManager.GetString("STE_MESSAGE_FAILED_TO_RECRUIT_MACHINES", resourceCulture);
            }
        }
    }
}
