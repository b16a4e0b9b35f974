namespace TelroTo.Common.Resources
{
    public partial class CommonResources
    {
        /// <summary>
        ///   Looks up a localized string similar to Failed to get update service state: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_GET_UPDATE_SERVICE_STATE {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_GET_UPDATE_SERVICE_STATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to initialize main SignalR connection with exception: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_INITIALIZE_MAIN_SIGNALR_CONNECTION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_INITIALIZE_MAIN_SIGNALR_CONNECTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to load the saved slave id list. Falling back on discovery mechanism..
        /// </summary>
        public static string STE_LOG_FAILED_TO_LOAD_SLAVE_LIST_BACKUP {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_LOAD_SLAVE_LIST_BACKUP", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to parse SignalR connection type. 
        /// </summary>
        public static string STE_LOG_FAILED_TO_PARSE_SIGNAL_R_CONNECTION_TYPE {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_PARSE_SIGNAL_R_CONNECTION_TYPE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to ping new rest uri with exception: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_PING_NEW_REST_URI {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_PING_NEW_REST_URI", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to push license with status code: {0} and exception: {1}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_PUSH_LICENSE {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_PUSH_LICENSE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to request peer received status with exception: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_REQUEST_PEER_TO_DOWNLOAD {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_REQUEST_PEER_TO_DOWNLOAD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to Restart Lantedor Server with ex {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_RESTART_LANTEDOR_SERVER {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_RESTART_LANTEDOR_SERVER", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to retrieve cached updates: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_RETRIEVE_CACHED_UPDATES {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_RETRIEVE_CACHED_UPDATES", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to retrieve collection policy: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_RETRIEVE_COLLECTION_POLICY {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_RETRIEVE_COLLECTION_POLICY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to retrieve diagnostics with exception: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_RETRIEVE_DIAGNOSTICS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_RETRIEVE_DIAGNOSTICS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to retrieve installer exit code details: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_RETRIEVE_INSTALLER_EXIT_CODE_DETAILS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_RETRIEVE_INSTALLER_EXIT_CODE_DETAILS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to retrieve latest GUS installation result: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_RETRIEVE_LATEST_GUS_INSTALLATION_RESULT {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_RETRIEVE_LATEST_GUS_INSTALLATION_RESULT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to retrieve notifications: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_RETRIEVE_NOTIFICATIONS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_RETRIEVE_NOTIFICATIONS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to retrieve operating system name with exception: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_RETRIEVE_OPERATING_SYSTEM_NAME {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_RETRIEVE_OPERATING_SYSTEM_NAME", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to retrieve peer download url with exception: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_RETRIEVE_PEER_DOWNLOAD_URL {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_RETRIEVE_PEER_DOWNLOAD_URL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to retrieve web service token: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_RETRIEVE_WEB_SERVICE_TOKEN {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_RETRIEVE_WEB_SERVICE_TOKEN", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to send enroll request to main: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_SEND_ENROLL_TO_MAIN {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_SEND_ENROLL_TO_MAIN", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to send GUS state to main: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_SEND_GUS_STATE_TO_MAIN {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_SEND_GUS_STATE_TO_MAIN", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to send products to main: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_SEND_PRODUCTS_TO_MAIN {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_SEND_PRODUCTS_TO_MAIN", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to send updates to main: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_SEND_UPDATES_TO_MAIN {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_SEND_UPDATES_TO_MAIN", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to serialize installation information with exception: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_SERIALIZE_INSTALLATION_INFORMATION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_SERIALIZE_INSTALLATION_INFORMATION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to set license with status code: {0} and exception: {1}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_SET_LICENSE {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_SET_LICENSE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to start main SignalR connection with exception: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_START_MAIN_SIGNALR_CONNECTION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_START_MAIN_SIGNALR_CONNECTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to verify if the machine need to be rebooted..
        /// </summary>
        public static string STE_LOG_FAILED_TO_VERIFY_IF_THE_MACHINE_NEEDS_REBOOTED {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_VERIFY_IF_THE_MACHINE_NEEDS_REBOOTED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to verify if the GPACK is downloaded with exception : {0} when trying to get version from: {1}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_VERIFY_IS_GPACK_DOWNLOADED {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_VERIFY_IS_GPACK_DOWNLOADED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to verify is peer is local with exception: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_VERIFY_IS_PEER_LOCAL {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_VERIFY_IS_PEER_LOCAL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to verify if peer is currently downloading Gpack with exception: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_TO_VERIFY_PEER_CURRENTLY_DOWNLOADING_GPACK {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_VERIFY_PEER_CURRENTLY_DOWNLOADING_GPACK", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to verify if installer GUS communicator is running..
        /// </summary>
        public static string STE_LOG_FAILED_TO_VERIFY_SC_INSTALLER_GUS_COMMUNICATOR_RUNNING {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_VERIFY_SC_INSTALLER_GUS_COMMUNICATOR_RUNNING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to verify the slave list backup. Falling back on discovery mechanism.
        /// </summary>
        public static string STE_LOG_FAILED_TO_VERIFY_SLAVE_LIST_BACKUP {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_TO_VERIFY_SLAVE_LIST_BACKUP", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to update installation result: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_UPDATE_INSTALLATION_RESULT {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_UPDATE_INSTALLATION_RESULT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to update products: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_UPDATE_PRODUCTS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_UPDATE_PRODUCTS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to update unreachable workstations: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_UPDATE_UNREACHABLE_WORKSTATIONS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_UPDATE_UNREACHABLE_WORKSTATIONS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to upgrade license for machine: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_UPGRADE_LICENSE_MACHINE {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_UPGRADE_LICENSE_MACHINE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to upgrade license for admin server: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_UPGRADE_LICENSE_SERVER_ADMIN {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_UPGRADE_LICENSE_SERVER_ADMIN", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to upgrade license for admin server directory path: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_UPGRADE_LICENSE_SERVER_ADMIN_DIR {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_UPGRADE_LICENSE_SERVER_ADMIN_DIR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to validate config tool credentials is admin with exception: {0}.
        /// </summary>
        public static string STE_LOG_FAILED_VALIDATE_CONFIG_TOOL_CREDENTIALS_IS_ADMIN {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_VALIDATE_CONFIG_TOOL_CREDENTIALS_IS_ADMIN", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to validate the installation ({0}).
        /// </summary>
        public static string STE_LOG_FAILED_VALIDATE_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_VALIDATE_INSTALLATION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to validate Mobile installation ({0}).
        /// </summary>
        public static string STE_LOG_FAILED_VALIDATION_MOBILE_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_LOG_FAILED_VALIDATION_MOBILE_INSTALLATION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failure occured while trying to get available extract space with exception: {0}.
        /// </summary>
        public static string STE_LOG_FAILURE_GET_AVAILABLE_EXTRACT_SPACE {
            get {
                return ResourceManager.GetString("STE_LOG_FAILURE_GET_AVAILABLE_EXTRACT_SPACE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failure occured while trying to get license details with exception: {0}.
        /// </summary>
        public static string STE_LOG_FAILURE_GET_LICENSE_DETAILS {
            get {
                return ResourceManager.GetString("STE_LOG_FAILURE_GET_LICENSE_DETAILS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failure user {0} {1} software is not installed on pc.
        /// </summary>
        public static string STE_LOG_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED {
            get {
                return ResourceManager.GetString("STE_LOG_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File: {0} does not exist.
        /// </summary>
        public static string STE_LOG_FILE_DOES_NOT_EXIST {
            get {
                return ResourceManager.GetString("STE_LOG_FILE_DOES_NOT_EXIST", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to First check for update scheduled in {0}ms..
        /// </summary>
        public static string STE_LOG_FIRST_CHECK_FOR_UPDATE_SCHEDULED {
            get {
                return ResourceManager.GetString("STE_LOG_FIRST_CHECK_FOR_UPDATE_SCHEDULED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to First enroll scheduled in {0}ms..
        /// </summary>
        public static string STE_LOG_FIRST_ENROLL_SCHEDULED {
            get {
                return ResourceManager.GetString("STE_LOG_FIRST_ENROLL_SCHEDULED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fixing master server connection string.
        /// </summary>
        public static string STE_LOG_FIXING_MASTER_CONNECTION_STRING {
            get {
                return ResourceManager.GetString("STE_LOG_FIXING_MASTER_CONNECTION_STRING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Force disabled background check prevents to set value {0}.
        /// </summary>
        public static string STE_LOG_FORCE_DISABLED_BACKGROUND_CHECK_PREVENTS_TO_SET_VALUE {
            get {
                return ResourceManager.GetString("STE_LOG_FORCE_DISABLED_BACKGROUND_CHECK_PREVENTS_TO_SET_VALUE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Force post auto update processing on mandatory and installable products detected by model {0}.
        /// </summary>
        public static string STE_LOG_FORCED_AUTO_UPDATE_MANDATORY_PRODUCTS {
            get {
                return ResourceManager.GetString("STE_LOG_FORCED_AUTO_UPDATE_MANDATORY_PRODUCTS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lantedor dll Not found check if it is installed unpack files.
        /// </summary>
        public static string STE_LOG_LANTEDOR_DLL_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_LOG_LANTEDOR_DLL_NOT_FOUND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lantedor main server field {0} not found. It will be set to its default value..
        /// </summary>
        public static string STE_LOG_LANTEDOR_MAIN_SERVER_FIELD_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_LOG_LANTEDOR_MAIN_SERVER_FIELD_NOT_FOUND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lantedor main Server info field {0} not found. It will be set to its default value..
        /// </summary>
        public static string STE_LOG_LANTEDOR_MAIN_SERVER_INFO_FIELD_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_LOG_LANTEDOR_MAIN_SERVER_INFO_FIELD_NOT_FOUND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lantedor server config not found please verify files that start with {0} exists before launching updater service.
        /// </summary>
        public static string STE_LOG_LANTEDOR_SERVER_CONFIG_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_LOG_LANTEDOR_SERVER_CONFIG_NOT_FOUND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Liste de surveillance configuration serveur Lantedor non chargée. Lancement du détecteur par défaut.
        ///.
        /// </summary>
        public static string STE_LOG_LANTEDOR_SERVER_CONFIG_NOT_LOADED {
            get {
                return ResourceManager.GetString("STE_LOG_LANTEDOR_SERVER_CONFIG_NOT_LOADED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lantedor server field {0} not found. It will be set to its default value..
        /// </summary>
        public static string STE_LOG_LANTEDOR_SERVER_FIELD_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_LOG_LANTEDOR_SERVER_FIELD_NOT_FOUND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lantedor Server info field {0} not found. It will be set to its default value..
        /// </summary>
        public static string STE_LOG_LANTEDOR_SERVER_INFO_FIELD_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_LOG_LANTEDOR_SERVER_INFO_FIELD_NOT_FOUND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lantedor server password not found. Backup will not be possible.
        /// </summary>
        public static string STE_LOG_LANTEDOR_SERVER_PASSWORD_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_LOG_LANTEDOR_SERVER_PASSWORD_NOT_FOUND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No registry info found for lantedor update service. Skip.
        /// </summary>
        public static string STE_LOG_LORLETRO_ON_DIR {
            get {
                return ResourceManager.GetString("STE_LOG_LORLETRO_ON_DIR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not get user credentials for GUS.
        /// </summary>
        public static string STE_LOG_GET_SERVICE_USER_CREDENTIALS_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_GET_SERVICE_USER_CREDENTIALS_FAILED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Get recommended firmware for model Model: {0}, Current: {1}.
        /// </summary>
        public static string STE_LOG_GET_UNITS_BY_TYPE_RECOMMENDED_FIRMWARE {
            get {
                return ResourceManager.GetString("STE_LOG_GET_UNITS_BY_TYPE_RECOMMENDED_FIRMWARE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Get endpoints recommended firmware for Model: {0}, Current: {1}.
        /// </summary>
        public static string STE_LOG_GET_UNITS_RECOMMENDED_FIRMWARE {
            get {
                return ResourceManager.GetString("STE_LOG_GET_UNITS_RECOMMENDED_FIRMWARE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Updater Service:  Gpack extraction failed: Apply default behavior except for duplicate files. Following exception({0}) occurred when extracting gpack..
        /// </summary>
        public static string STE_LOG_GPACK_EXTRACTION_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_GPACK_EXTRACTION_FAILED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Updater Service:  Gpack file missing or corrupted: from {0} to {1}. Trying to recover..
        /// </summary>
        public static string STE_LOG_GPACK_EXTRACTION_FAILED_MISSING_GPACK_FILE {
            get {
                return ResourceManager.GetString("STE_LOG_GPACK_EXTRACTION_FAILED_MISSING_GPACK_FILE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Updater Service:  Gpack extraction successful for path: {0}.
        /// </summary>
        public static string STE_LOG_GPACK_EXTRACTION_SUCCESS {
            get {
                return ResourceManager.GetString("STE_LOG_GPACK_EXTRACTION_SUCCESS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hash validation failed for the Gpack. move Gpack from {0} to {1}. Expected hash: {2} Computed hash: {3}.
        /// </summary>
        public static string STE_LOG_GPACK_HASH_ERROR {
            get {
                return ResourceManager.GetString("STE_LOG_GPACK_HASH_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gpack item: {0} already extracted.
        /// </summary>
        public static string STE_LOG_GPACK_ITEM_ALREADY_EXTRACTED {
            get {
                return ResourceManager.GetString("STE_LOG_GPACK_ITEM_ALREADY_EXTRACTED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hash validation failed for the item {0} of the GPack. move Gpack from {1} to {2}. Expected hash: {3} Computed hash: {4}.
        /// </summary>
        public static string STE_LOG_GPACK_ITEM_HASH_ERROR {
            get {
                return ResourceManager.GetString("STE_LOG_GPACK_ITEM_HASH_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to GUS is master on the network.
        /// </summary>
        public static string STE_LOG_GUS_IS_MASTER {
            get {
                return ResourceManager.GetString("STE_LOG_GUS_IS_MASTER", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to GUS is not master on the network..
        /// </summary>
        public static string STE_LOG_GUS_IS_NOT_MASTER {
            get {
                return ResourceManager.GetString("STE_LOG_GUS_IS_NOT_MASTER", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Master GUS detection. Main URL: {0}, WCF URL: {1}.
        /// </summary>
        public static string STE_LOG_GUS_MASTER_DETECTION {
            get {
                return ResourceManager.GetString("STE_LOG_GUS_MASTER_DETECTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to GUS is not configured as a master. Please check parameters..
        /// </summary>
        public static string STE_LOG_GUS_NOT_CONFIGURED_AS_MASTER {
            get {
                return ResourceManager.GetString("STE_LOG_GUS_NOT_CONFIGURED_AS_MASTER", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shortcut: {0} for guss fixed. 
        /// </summary>
        public static string STE_LOG_GUS_SHORTCUT_FIXED {
            get {
                return ResourceManager.GetString("STE_LOG_GUS_SHORTCUT_FIXED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Initializing installation.
        /// </summary>
        public static string STE_LOG_INITIALIZING_INSTALLATION {
            get {
                return ResourceManager.GetString("STE_LOG_INITIALIZING_INSTALLATION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Initializing modules.
        /// </summary>
        public static string STE_LOG_INITIALIZING_MODULES {
            get {
                return ResourceManager.GetString("STE_LOG_INITIALIZING_MODULES", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Initializing service state.
        /// </summary>
        public static string STE_LOG_INITIALIZING_SERVICE_STATE {
            get {
                return ResourceManager.GetString("STE_LOG_INITIALIZING_SERVICE_STATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installation failed with exception {0}.
        /// </summary>
        public static string STE_LOG_INSTALLATION_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLATION_FAILED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installation failed due to the following 1603 Error:.
        /// </summary>
        public static string STE_LOG_INSTALLATION_FAILED_1603_DUE_TO_FOLLOWING_ERRORS {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLATION_FAILED_1603_DUE_TO_FOLLOWING_ERRORS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installation failed for item {0} with request {1}.
        /// </summary>
        public static string STE_LOG_INSTALLATION_FAILED_FOR_ITEM {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLATION_FAILED_FOR_ITEM", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installation failed for item {0} invalid hash. Check file: {1}.
        /// </summary>
        public static string STE_LOG_INSTALLATION_FAILED_INVALID_HASH {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLATION_FAILED_INVALID_HASH", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installation failed. Restart request timed out..
        /// </summary>
        public static string STE_LOG_INSTALLATION_FAILED_RESTART_TIMED_OUT {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLATION_FAILED_RESTART_TIMED_OUT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installation information file not found {0}. Don not persist..
        /// </summary>
        public static string STE_LOG_INSTALLATION_INFORMATION_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLATION_INFORMATION_FILE_NOT_FOUND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installation information file found {0}. Avoid infinit loop and persist pending updates anyway..
        /// </summary>
        public static string STE_LOG_INSTALLATION_INFORMATION_FOUND {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLATION_INFORMATION_FOUND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installation information file found {0}. Skip persisting..
        /// </summary>
        public static string STE_LOG_INSTALLATION_INFORMATION_FOUND_SKIP_PERSISTING {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLATION_INFORMATION_FOUND_SKIP_PERSISTING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installation information file not found {0}. Continue..
        /// </summary>
        public static string STE_LOG_INSTALLATION_INFORMATION_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLATION_INFORMATION_NOT_FOUND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Updater Service:  Installation of Security Center Installer Framework completed.
        /// </summary>
        public static string STE_LOG_INSTALLATION_OF_SC_COMPLETED {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLATION_OF_SC_COMPLETED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installation preparation steps failed with exception {0}.
        /// </summary>
        public static string STE_LOG_INSTALLATION_PREPARATION_STEPS_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLATION_PREPARATION_STEPS_FAILED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installation request persisting failed during deserialization request {0} exception {1}.
        /// </summary>
        public static string STE_LOG_INSTALLATION_REQUEST_DESERIALIZATION_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLATION_REQUEST_DESERIALIZATION_EXCEPTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installation request persisting failed during deserialization requests {0} exception {1}.
        /// </summary>
        public static string STE_LOG_INSTALLATION_REQUESTS_DESERIALIZATION_EXCEPTION {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLATION_REQUESTS_DESERIALIZATION_EXCEPTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installer arguments: {0}.
        /// </summary>
        public static string STE_LOG_INSTALLER_ARGUMENTS {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLER_ARGUMENTS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installer exit code: {0}.
        /// </summary>
        public static string STE_LOG_INSTALLER_EXIT_CODE {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLER_EXIT_CODE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installer location: {0}.
        /// </summary>
        public static string STE_LOG_INSTALLER_LOCATION {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLER_LOCATION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Security Center Installer path: {0}, parameters: {1}.
        /// </summary>
        public static string STE_LOG_INSTALLER_LOCATION_INSTALLER_ARGS {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLER_LOCATION_INSTALLER_ARGS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installer not found at {0}.
        /// </summary>
        public static string STE_LOG_INSTALLER_NOT_FOUND {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLER_NOT_FOUND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Security Center Installer path: {0}, parameters: {1} ({2}).
        /// </summary>
        public static string STE_LOG_INSTALLER_PATH_INSTALLER_ARGS_TIME_TO {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLER_PATH_INSTALLER_ARGS_TIME_TO", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installation limit is {0} Installer will install all this items.
        /// </summary>
        public static string STE_LOG_INSTALLLATION_OF_ITEM_LIMIT {
            get {
                return ResourceManager.GetString("STE_LOG_INSTALLLATION_OF_ITEM_LIMIT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid arguments null when trying to process installation request.
        /// </summary>
        public static string STE_LOG_INVALID_ARGUMENTS {
            get {
                return ResourceManager.GetString("STE_LOG_INVALID_ARGUMENTS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid Lantedor https certificate.
        /// </summary>
        public static string STE_LOG_INVALID_LANTEDOR_HTTPS_CERTIFICATE {
            get {
                return ResourceManager.GetString("STE_LOG_INVALID_LANTEDOR_HTTPS_CERTIFICATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid GPack download for the products.
        /// </summary>
        public static string STE_LOG_INVALID_GPACK_DOWNLOAD {
            get {
                return ResourceManager.GetString("STE_LOG_INVALID_GPACK_DOWNLOAD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid GPack on peer download, for the following product {0}. Will attempt to discover main server.
        /// </summary>
        public static string STE_LOG_INVALID_GPACK_PEER_DOWNLOAD {
            get {
                return ResourceManager.GetString("STE_LOG_INVALID_GPACK_PEER_DOWNLOAD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid GPack signature for Gpack: {0}.
        /// </summary>
        public static string STE_LOG_INVALID_GPACK_SIGNATURE {
            get {
                return ResourceManager.GetString("STE_LOG_INVALID_GPACK_SIGNATURE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to HTTPS must be enabled in Lantedor.Server.exe.config.
        /// </summary>
        public static string STE_LOG_INVALID_HTTPS {
            get {
                return ResourceManager.GetString("STE_LOG_INVALID_HTTPS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid id when trying to put back slave list backup..
        /// </summary>
        public static string STE_LOG_INVALID_ID_SLAVE_LIST_BACKUP {
            get {
                return ResourceManager.GetString("STE_LOG_INVALID_ID_SLAVE_LIST_BACKUP", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid item to install null.
        /// </summary>
        public static string STE_LOG_INVALID_ITEM_TO_INSTALL {
            get {
                return ResourceManager.GetString("STE_LOG_INVALID_ITEM_TO_INSTALL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Serializer version is not correct to load master gus parameters with version {0}.
        /// </summary>
        public static string STE_LOG_INVALID_MASTER_GUS_PARAMETERS_SERIALIZER_VERSION {
            get {
                return ResourceManager.GetString("STE_LOG_INVALID_MASTER_GUS_PARAMETERS_SERIALIZER_VERSION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Serializer version is not correct to load Updater service parameters with version {0}.
        /// </summary>
        public static string STE_LOG_INVALID_UPDATER_SERVICE_PARAMETERS_SERIALIZER_VERSION {
            get {
                return ResourceManager.GetString("STE_LOG_INVALID_UPDATER_SERVICE_PARAMETERS_SERIALIZER_VERSION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid Lantedor https certificate.
        /// </summary>
        public static string STE_LOG_INVALIDE_HTTPS_CERTIFICATE {
            get {
                return ResourceManager.GetString("STE_LOG_INVALIDE_HTTPS_CERTIFICATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Inventory report could not be executed because there is no FDS support.
        /// </summary>
        public static string STE_LOG_INVENTORY_REPORT_NOT_EXECUTED {
            get {
                return ResourceManager.GetString("STE_LOG_INVENTORY_REPORT_NOT_EXECUTED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Inventory report requested but not permitted..
        /// </summary>
        public static string STE_LOG_INVENTORY_REPORY_DISABLED {
            get {
                return ResourceManager.GetString("STE_LOG_INVENTORY_REPORY_DISABLED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invoking old call API/productlist.
        /// </summary>
        public static string STE_LOG_INVOKING_OLD_PRODUCTS_CALL {
            get {
                return ResourceManager.GetString("STE_LOG_INVOKING_OLD_PRODUCTS_CALL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invoking old call API/servicestate.
        /// </summary>
        public static string STE_LOG_INVOKING_OLD_SERVICE_STATE_CALL {
            get {
                return ResourceManager.GetString("STE_LOG_INVOKING_OLD_SERVICE_STATE_CALL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Is new rest exe responding..
        /// </summary>
        public static string STE_LOG_IS_NEW_REST_URI_RESPONDING {
            get {
                return ResourceManager.GetString("STE_LOG_IS_NEW_REST_URI_RESPONDING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Is Installer GUS communicator running: 
        ///{0}.
        /// </summary>
        public static string STE_LOG_IS_SC_INSTALLER_GUS_COMMUNICATOR_RUNNING {
            get {
                return ResourceManager.GetString("STE_LOG_IS_SC_INSTALLER_GUS_COMMUNICATOR_RUNNING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Is Installer running: 
        ///{0}.
        /// </summary>
        public static string STE_LOG_IS_SC_INSTALLER_RUNNING {
            get {
                return ResourceManager.GetString("STE_LOG_IS_SC_INSTALLER_RUNNING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Updater Service:  Item progress management failed: {0}.
        /// </summary>
        public static string STE_LOG_ITEM_PROGRESS_MANAGEMENT_FAILED {
            get {
                return ResourceManager.GetString("STE_LOG_ITEM_PROGRESS_MANAGEMENT_FAILED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Latest installation results: {0}.
        /// </summary>
        public static string STE_LOG_LASTEST_INSTALLATION_RESULTS {
            get {
                return ResourceManager.GetString("STE_LOG_LASTEST_INSTALLATION_RESULTS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Latest GUS installation result is {0}.
        /// </summary>
        public static string STE_LOG_LATEST_GUS_INSTALLATION_RESULT_RETRIEVED {
            get {
                return ResourceManager.GetString("STE_LOG_LATEST_GUS_INSTALLATION_RESULT_RETRIEVED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Updater Service:  Installation request retrieved from main server: {0}.
        /// </summary>
        public static string STE_LOG_LATEST_INSTALLATION_RESULTS_FROM_SERVER {
            get {
                return ResourceManager.GetString("STE_LOG_LATEST_INSTALLATION_RESULTS_FROM_SERVER", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Latest installation results: {0}.
        /// </summary>
        public static string STE_LOG_LATEST_INSTALLATION_RESULTS_WORKSTATION {
            get {
                return ResourceManager.GetString("STE_LOG_LATEST_INSTALLATION_RESULTS_WORKSTATION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License did not refresh mac address before and after applying activation file. Please verify license validity {0} and if activation file must be applied again from Lantedor portal again.
        /// </summary>
        public static string STE_LOG_LICENSE_DID_NOT_REFRESH {
            get {
                return ResourceManager.GetString("STE_LOG_LICENSE_DID_NOT_REFRESH", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License inactive {0}. Please contact lantedor support.
        /// </summary>
        public static string STE_LOG_LICENSE_INACTIVE {
            get {
                return ResourceManager.GetString("STE_LOG_LICENSE_INACTIVE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License info server admin client token: {0} and server admin url: {1}.
        /// </summary>
        public static string STE_LOG_LICENSE_INFO_SERVER_ADMIN_REST {
            get {
                return ResourceManager.GetString("STE_LOG_LICENSE_INFO_SERVER_ADMIN_REST", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License that was pushed was set succesfully {0}.
        /// </summary>
        public static string STE_LOG_LICENSE_SET_SUCCESSFULLY {
            get {
                return ResourceManager.GetString("STE_LOG_LICENSE_SET_SUCCESSFULLY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Updater Service:  Load additional information: [{0}].
        /// </summary>
        public static string STE_LOG_LOAD_ADDITIONNAL_INFO {
            get {
                return ResourceManager.GetString("STE_LOG_LOAD_ADDITIONNAL_INFO", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Service state: [{0}].
        /// </summary>
        public static string STE_LOG_LOAD_CURRENT {
            get {
                return ResourceManager.GetString("STE_LOG_LOAD_CURRENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Loading configuration: {0}.
        /// </summary>
        public static string STE_LOG_LOADING_CONFIGURATION {
            get {
                return ResourceManager.GetString("STE_LOG_LOADING_CONFIGURATION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Loading installation information.
        /// </summary>
        public static string STE_LOG_LOADING_INSTALLATION_INFORMATION {
            get {
                return ResourceManager.GetString("STE_LOG_LOADING_INSTALLATION_INFORMATION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Loading modules.
        /// </summary>
        public static string STE_LOG_LOADING_MODULES {
            get {
                return ResourceManager.GetString("STE_LOG_LOADING_MODULES", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Updater Service: Unable to connect to main Spa. Remove old connection string {0} and putting it back to {1}.
        /// </summary>
        public static string STE_LOG_MACHINE_DISCONNETED_NOW_OFFLINE {
            get {
                return ResourceManager.GetString("STE_LOG_MACHINE_DISCONNETED_NOW_OFFLINE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Slaves report could not be executed because there is no FDS support.
        /// </summary>
        public static string STE_LOG_MACHINE_REPORT_NOT_EXECUTED {
            get {
                return ResourceManager.GetString("STE_LOG_MACHINE_REPORT_NOT_EXECUTED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Main signalR connection closed. Trying to reinitialize main signalR connection.
        /// </summary>
        public static string STE_LOG_MAIN_SIGNALR_CONNECTION_CLOSED {
            get {
                return ResourceManager.GetString("STE_LOG_MAIN_SIGNALR_CONNECTION_CLOSED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Main signalR connection error {0}. Trying to reinitialize main signalR connection..
        /// </summary>
        public static string STE_LOG_MAIN_SIGNALR_CONNECTION_ERROR {
            get {
                return ResourceManager.GetString("STE_LOG_MAIN_SIGNALR_CONNECTION_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Main signalR connection message received.
        /// </summary>
        public static string STE_LOG_MAIN_SIGNALR_CONNECTION_MESSAGE_RECEIVED {
            get {
                return ResourceManager.GetString("STE_LOG_MAIN_SIGNALR_CONNECTION_MESSAGE_RECEIVED", resourceCulture);
            }
        }
    }
}
