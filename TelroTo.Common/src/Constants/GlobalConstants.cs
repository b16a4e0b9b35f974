namespace TelroTo.Common.Constants
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using Lantedor.Diagnostics.Logging.Targets.Core;

    /// <summary>
    /// Application Constant Declarations.
    /// </summary>
    public class GlobalConstants
    {
        /// <summary>
        /// The installed GUS API version value.
        /// </summary>
        public const int INSTALLED_GUS_API_VERSION = 4;

        /// <summary>
        /// The logs extension.
        /// </summary>
        public const string LOGS_EXTENSION = ".log";

        /// <summary>
        /// The additional information file that is saved in the async results folder.
        /// </summary>
        public const string ADDITIONNAL_INFORMATION_FILE_NAME = "additionnalInformation.txt";

        /// <summary>
        /// The config tool executable name.
        /// </summary>
        public const string CONFIG_TOOL_PROCESS_NAME = "ConfigTool";

        /// <summary>
        /// The name of the default database server.
        /// </summary>
        public const string DATABASE_SERVER_SERVICE_NAME = "MSSQL$SQLEXPRESS";

        /// <summary>
        /// The name of the default database compact server.
        /// </summary>
        public const string DATABASE_COMPACT_SERVER_SERVICE_NAME = "MSSQL$SQLEXPRESSC";

        /// <summary>
        /// The name of the localhost.
        /// </summary>
        public const string DEFAULT_LOCALHOST_NAME = "localhost";

        /// <summary>
        /// SSecurity Center global language configuration file.
        /// </summary>
        public const string SECURITY_CENTER_LANGUAGE_FILE = "Language.xml";

        /// <summary>
        /// The file containing the genetic server settings.
        /// </summary>
        public const string SECURITY_CENTER_LANTEDOR_SERVER_FILE = "LantedorServer.gconfig";

        /// <summary>
        /// The file containing the lantedor directory.
        /// </summary>
        public const string SECURITY_CENTER_DIRECTORY_GCONFIG_FILE = "Directory.gconfig";

        /// <summary>
        /// Regex to get all lantedor installed programs (subject to change.).
        /// </summary>
        public const string LANTEDOR_PRODUCTS_REGEX = @"^(\s)*Lantedor.*$";

        /// <summary>
        /// The "lantedor" string constant.
        /// </summary>
        public const string LANTEDOR = "Lantedor";

        /// <summary>
        /// Lantedor Mobile process executable name.
        /// </summary>
        public const string LANTEDOR_MOBILE_PROCESS_NAME = "Mobile";

        /// <summary>
        /// Lantedor Security Center Mobile product name.
        /// </summary>
        public const string LANTEDOR_MOBILE_PRODUCT_NAME = "Lantedor Security Center Mobile Server";

        /// <summary>
        /// Updating Lantedor Security Center Mobile product name.
        /// </summary>
        public const string LANTEDOR_MOBILE_PRODUCT_NAME_REGEX = "Lantedor Security Center Mobile Server {0}";

        /// <summary>
        /// The Lantedor Mobile service name.
        /// </summary>
        public const string LANTEDOR_MOBILE_SERVICE_NAME = "LantedorSecurityCenterMobileServer";

        /// <summary>
        /// The Lantedor Security Center Mobile service display name regex.
        /// </summary>
        public const string LANTEDOR_MOBILE_SERVER_DISPLAY_NAME_REGEX = @"^(\s)*Lantedor\S*\sSecurity\sCenter\sMobile\sServer\s\d+\.\d+(\s)*$";

        /// <summary>
        /// The plan manager service display name identifier.
        /// </summary>
        public const string LANTEDOR_PLAN_MANAGER_DISPLAY_NAME_REGEX = @"^(\s)*Lantedor\S*\sPlan\sManager\s\d+\.\d+(\s)*$";

        /// <summary>
        /// Regex plugins located in the Lantedor Folder.
        /// </summary>
        public const string LANTEDOR_PLUGINS_REGEX = @"^(?=\bLantedor\S*\b.*)(?=.*\bPlugins\b|.*\bPlugin\b).+$";

        /// <summary>
        /// Regex Lantedor Security Center product name.
        /// </summary>
        public const string LANTEDOR_SECURITY_CENTER_DISPLAY_NAME_REGEX = @"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)*(\s+LTS)?(\s)*$";

        /// <summary>
        /// Regex Lantedor Security Center SDK product name.
        /// </summary>
        public const string LANTEDOR_SECURITY_CENTER_SDK_DISPLAY_NAME_REGEX = @"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)+(LTS\s+)?SDK(\s)*$";

        /// <summary>
        /// Lantedor Security Center SDK product name.
        /// </summary>
        public const string LANTEDOR_SECURITY_CENTER_SDK_PRODUCT_NAME = "Lantedor Security Center SDK";

        /// <summary>
        /// Updating Lantedor Security Center SDK product name.
        /// </summary>
        public const string LANTEDOR_SECURITY_CENTER_SDK_PRODUCT_NAME_REGEX = "Lantedor Security Center {0} SDK";

        /// <summary>
        /// The GUS service executable name.
        /// </summary>
        public const string TELROTO_EXE_FILE = "LorleTro.exe";

        /// <summary>
        /// The GUS log targets sub tag name in file based settings.
        /// </summary>
        public const string TELROTO_LOG_TARGETS = "LogTargets";

        /// <summary>
        /// The GUS log retention tag name in file based settings.
        /// </summary>
        public const string TELROTO_LOG_RETENTION_KEY = "deleteOlderThanNDays";

        /// <summary>
        /// The GUS log path tag name in file based settings.
        /// </summary>
        public const string TELROTO_LOG_PATH_KEY = "logFolder";

        /// <summary>
        /// The GUS log prefix tag name in file based settings.
        /// </summary>
        public const string TELROTO_LOG_PREFIX = "prefix";

        /// <summary>
        /// The GUS log index in log settings xml.
        /// </summary>
        public const int TELROTO_LOG_TARGETS_SETTINGS_INDEX = 1;

        /// <summary>
        /// The GUS log 90 day default in settings xml.
        /// </summary>
        public const int TELROTO_LOG_TARGETS_DEFAULT_RETENTION_DAYS = 90;

        /// <summary>
        /// The timeout in milliseconds of a ping so the internet checker doesn't wait.
        /// </summary>
        private const int LANTEDOR_INTERNET_CHECKER_PING_TIMEOUT = 1000;

        #region Updater Service Constants

        /// <summary>
        /// The GUS log target log prefix tag name value.
        /// </summary>
        public const string TELROTO_LOG_FILE_DEFAULT_PREFIX = "Debug";

        /// <summary>
        /// The name of the go4watchdog service.
        /// </summary>
        public const string GO4_WATCHDOG_SERVICE_NAME = "Lantedor Watchdog";

        /// <summary>
        /// The file containing the config info for the online gpack.
        /// </summary>
        public const string GPACK_CONFIGURATION_FILE_NAME = "gpack.config";

        /// <summary>
        /// The folder name of the gpacks in Lantedor Folder.
        /// </summary>
        public const string GPACK_FOLDER_NAME = "Gpack";

        /// <summary>
        /// .gpack file extension.
        /// </summary>
        public const string GPACK_FILE_EXTENSION = ".gpack";

        /// <summary>
        /// GSC service name.
        /// </summary>
        public const string GSC_SERVER_SERVICE_NAME = "LantedorServer";

        /// <summary>
        /// The name of the lantedorwatchdog service.
        /// </summary>
        public const string GSC_WATCHDOG_SERVICE_NAME = "LantedorWatchdog";

        /// <summary>
        /// The file containing the installation request.
        /// </summary>
        public const string INSTALLATION_REQUEST_FILE_NAME = "Installation.xml";

        /// <summary>
        /// The file containing the installation results.
        /// </summary>
        public const string INSTALLATION_RESULTS_FILE_NAME = "InstallationResults.xml";

        /// <summary>
        /// The file name of the of the base urls list.
        /// </summary>
        public const string BASE_URL_CONFIG_FILE_NAME = "Connection.xml";

        /// <summary>
        /// The certificate folder name.
        /// </summary>
        public const string CERTIFICATE_FOLDER_NAME = "Certificates";

        /// <summary>
        /// The name of the certificate client folder.
        /// </summary>
        public const string CLIENT_CERTIFICATE_FOLDER = "Client";

        /// <summary>
        /// The name of the certificate server folder.
        /// </summary>
        public const string SERVER_CERTIFICATE_FOLDER = "Server";

        /// <summary>
        /// The folder name of software data collection zip archives. Located in Lantedor.
        /// </summary>
        public const string DATA_COLLECTION_FOLDER = "DataCollection";

        /// <summary>
        /// The cache folder name.
        /// </summary>
        public const string CACHE_FOLDER_NAME = "Cache";

        /// <summary>
        /// The settings folder name.
        /// </summary>
        public const string SETTINGS_FOLDER_NAME = "Settings";

        /// <summary>
        /// The InformationFile folder name.
        /// </summary>
        public const string INFORMATION_FILES_FOLDER_NAME = "InformationFiles";

        /// <summary>
        /// The AutoVu Patroller product name.
        /// </summary>
        public const string PATROLLER_DISPLAY_NAME_REGEX = @"^(\s)*Lantedor\S*\sAutoVu\sPatroller\s\d+\.\d+(\s)*$";

        /// <summary>
        /// The Lantedor AutoVu Patroller process name.
        /// </summary>
        public const string PATROLLER_PROCESS_NAME = "Patroller";

        /// <summary>
        /// The Lantedor AutoVu Patroller product name.
        /// </summary>
        public const string PATROLLER_PRODUCT_NAME = "Lantedor AutoVu Patroller";

        /// <summary>
        /// Updating Lantedor AutoVu Patroller product name.
        /// </summary>
        public const string PATROLLER_PRODUCT_NAME_REGEX = "Lantedor AutoVu Patroller {0}";

        /// <summary>
        /// File in programdata with the parameters of GUS.
        /// </summary>
        public const string PROGRAM_DATA_PARAMETERS_FILE = "TelroToParameters.xml";

        /// <summary>
        /// File in programdata with the parameters of GUS.
        /// </summary>
        public const string PROGRAM_DATA_MASTER_PARAMETERS_FILE = "MasterGusParameters.xml";

        /// <summary>
        /// File in programdata with the information on how to determine if there is internet.
        /// </summary>
        public const string PROGRAM_DATA_INTERNET_CHECK_SETTINGS_FILE = "InternetCheckSettings.xml";

        /// <summary>
        /// File in programdata with the slaves of a master GUS.
        /// </summary>
        public const string PROGRAM_DATA_SLAVES_BACKUP_FILE = "EnrolledMachinesBackup.xml";

        /// <summary>
        /// Regex SAMA Product name.
        /// </summary>
        public const string SAM_DISPLAY_NAME_REGEX = @"^(\s)*Lantedor\S*\sSystem\sAvailability\sMonitor\sAgent$";

        /// <summary>
        /// The SAM process name.
        /// </summary>
        public const string SAM_PROCESS_NAME = "Lantedor.HealthMonitor.Agent";

        /// <summary>
        /// The SAMA SAM product name.
        /// </summary>
        public const string SAM_PRODUCT_NAME = "Lantedor System Availability Monitor Agent";

        /// <summary>
        /// This is the installation folder name of the System Availability Monitor Agent. Its text
        /// differs from SAM_PRODUCT_NAME and INSTALLATION_LOG_FOLDER_SAM, so the three are not
        /// interchangeable.
        /// </summary>
        public const string SAM_INSTALLATION_FOLDER_NAME = "Lantedor SAMA";

        /// <summary>
        /// The secutirty center backup database folder in programdata.
        /// </summary>
        public const string SECURITY_CENTER_BACKUP_DATABASE_FOLDER = "SecurityCenterBackup";

        /// <summary>
        /// The Lantedor Security Center product name.
        /// </summary>
        public const string SECURITY_CENTER_PRODUCT_NAME = "Lantedor Security Center";

        /// <summary>
        /// Updating Lantedor Security Center product name.
        /// </summary>
        public const string SECURITY_CENTER_PRODUCT_NAME_REGEX = "Lantedor Security Center {0}";

        /// <summary>
        /// The Security Desk process executable name.
        /// </summary>
        public const string SECURITY_DESK_PROCESS_NAME = "SecurityDesk";

        /// <summary>
        /// Regex self updater Product name.
        /// </summary>
        public const string SELF_UPDATER_DISPLAY_NAME_REGEX = @"^(\s)*Lantedor\S*\sAuto\sUpdate(\s)*$";

        /// <summary>
        /// The self updater executable name.
        /// </summary>
        public const string SELF_UPDATER_EXECTUTABLE = "Lantedor.AutoUpdate.exe";

        /// <summary>
        /// The Lantedor Auto Update product name.
        /// </summary>
        public const string SELF_UPDATER_NAME = "Lantedor Auto Update";

        /// <summary>
        /// The self updater process name.
        /// </summary>
        public const string SELF_UPDATER_PROCESS_NAME = "Lantedor.AutoUpdate";

        /// <summary>
        /// Regex Streamvault control panel Product name.
        /// </summary>
        public const string STREAMVAULT_CONTROL_PANEL_DISPLAY_NAME_REGEX = @"^(\s)*Lantedor\S*\s(Streamvault|SV|StreamVault)\sControl\sPanel(\s)*$";

        /// <summary>
        /// The Streamvault control panel process name.
        /// </summary>
        public const string STREAMVAULT_CONTROL_PANEL_PROCESS_NAME = "SVControlPanel";

        /// <summary>
        /// The Lantedor Streamvault control panel product name.
        /// </summary>
        public const string STREAMVAULT_CONTROL_PANEL_NAME = "Lantedor Streamvault Control Panel";

        /// <summary>
        /// The Lantedor Streamvault control panel product name.
        /// </summary>
        public const string LANTEDOR_STREAMVAULT_CONTROL_PANEL_PRODUCT_NAME = "Lantedor Streamvault Control Panel";

        /// <summary>
        /// The path where the SvControlPanel logs will be saved. Contained in the sharedGpackFolder of GUS.
        /// </summary>
        public const string INSTALLATION_LOG_FOLDER_STREAMVAULT_CONTROL_PANEL = "SvControlPanel";

        /// <summary>
        /// Default shared gpacks folder name.
        /// </summary>
        public const string SHARED_GPACK_FOLDER_NAME = "SharedGpacks";

        /// <summary>
        /// Regex updater service product name.
        /// </summary>
        public const string UPDATER_SERVICE_DISPLAY_NAME_REGEX = @"^(\s)*Lantedor\S*\sUpdate\sService(\s)*$";

        /// <summary>
        /// The updater executable name.
        /// </summary>
        public const string UPDATER_SERVICE_EXECUTABLE = "LorleTro.exe";

        /// <summary>
        /// The updater service name.
        /// </summary>
        public const string UPDATER_SERVICE_NAME = "Lantedor Update Service";

        /// <summary>
        /// The Lantedor Security Center name.
        /// </summary>
        public const string SECURITY_CENTER_NAME = "Lantedor Security Center";

        /// <summary>
        /// The name of the system information file.
        /// </summary>
        public const string SYSTEM_ID_FILE_NAME = "SystemInformation.xml";

        /// <summary>
        /// The updater service service name.
        /// </summary>
        public const string UPDATER_SERVICE_SERVICE_NAME = "LorleTro";

        /// <summary>
        /// The folder name of all the online .gpack.
        /// </summary>
        public const string ONLINE_GPACK_FOLDER_NAME = "OnlineGpack";

        /// <summary>
        /// The folder name of the logs.
        /// </summary>
        public const string LOGS_FOLDER_NAME = "Logs";

        #endregion

        #region Updater Service Configuration Constants

        /// <summary>
        /// The url of google-public-dns-a.
        /// </summary>
        public const string GOOGLE_PUBLIC_DNS_A = "google-public-dns-a.google.com";

        /// <summary>
        /// The url of google-public-dns-b.
        /// </summary>
        public const string GOOGLE_PUBLIC_DNS_B = "google-public-dns-b.google.com";

        #endregion

        #region Folder paths

        /// <summary>
        /// Extract Gpack folder name.
        /// </summary>
        public const string EXTRACT_GPACK_FOLDER_NAME = "Extract";

        /// <summary>
        /// Extract Patroller folder name.
        /// </summary>
        private const string EXTRACT_PATROLLER_FOLDER_NAME = "Patroller";

        /// <summary>
        /// Extract Security Center CU folder name.
        /// </summary>
        private const string EXTRACT_SECURITY_CENTER_CU_FOLDER_NAME = "Security Center CU";

        /// <summary>
        /// Extract Security Center folder name.
        /// </summary>
        private const string EXTRACT_SECURITY_CENTER_FOLDER_NAME = "Security Center";

        /// <summary>
        /// Extract Security Center Mobile folder name.
        /// </summary>
        private const string EXTRACT_SECURITY_CENTER_MOBILE_FOLDER_NAME = "Security Center Mobile";

        /// <summary>
        /// Extract Security Center SDK folder name.
        /// </summary>
        private const string EXTRACT_SECURITY_CENTER_SDK_FOLDER_NAME = "Security Center SDK";

        #endregion

        #region Installation Log Folder Name Constants

        /// <summary>
        /// The Lantedor Mobile installation log internal folder name.
        /// </summary>
        public const string INSTALLATION_LOG_FOLDER_MOBILE = "SecurityCenterMobile";

        /// <summary>
        /// The installation log folder name for windows update.
        /// </summary>
        public const string INSTALLATION_LOG_FOLDER_WINDOWS_UPDATE = "Windows Update";

        /// <summary>
        /// The AutoVu Patroller installation internal folder name.
        /// </summary>
        public const string INSTALLATION_LOG_FOLDER_PATROLLER = "Patroller";

        /// <summary>
        /// The SDK installation log internal folder name.
        /// </summary>
        public const string INSTALLATION_LOG_FOLDER_SECURITY_CENTER_SDK = "SecurityCenterSdk";

        /// <summary>
        /// The Security Center SR installation internal folder name.
        /// </summary>
        public const string INSTALLATION_LOG_FOLDER_SECURITY_CENTER_SR = "SecurityCenterSr";

        /// <summary>
        /// The Security Center CU installation internal folder name.
        /// </summary>
        public const string INSTALLATION_LOG_FOLDER_SECURITY_CENTER_CU = "SecurityCenterCu";

        /// <summary>
        /// The GUS installation folder name.
        /// </summary>
        public const string INSTALLATION_LOG_FOLDER_SELF_UPDADTER = "Gau";

        /// <summary>
        /// The Lantedor SAM installation log internal folder name.
        /// </summary>
        public const string INSTALLATION_LOG_FOLDER_SAM = "Sama";

        /// <summary>
        /// The Lantedor Update Service(GUS) installation log internal folder name.
        /// </summary>
        public const string INSTALLATION_LOG_FOLDER_GUS = "Gus";

        /// <summary>
        /// The name of the installation log folder.
        /// </summary>
        private const string INSTALLATION_LOG_FOLDER_NAME = "InstallationLogs";

        #endregion

        #region Log File Settings

        /// <summary>
        /// The log naming format.
        /// </summary>
        public const string INSTALLATION_LOG_FOLDER_FORMAT = "{0}_{1}_{2}";

        /// <summary>
        /// The name of the GUS installation text log file.
        /// </summary>
        public const string INSTALLATION_LOG_FILE_NAME = "InstallationLog.log";

        /// <summary>
        /// The name of the GUS installation event windows log file.
        /// </summary>
        /// <remarks>
        /// Cannot be shorter than 8 characters or longer than 127 characters.
        /// </remarks>
        public const string WINDOWS_INSTALLATION_LOG_FILE_NAME = "InstallationLog.evt";

        /// <summary>
        /// The name of the GUS installation log file.
        /// </summary>
        /// <remarks>
        /// Extension will be added at a later point.
        /// </remarks>
        public const string INSTALLATION_LOG_FILE_NAME_NO_EXT = "InstallationLog";

        /// <summary>
        /// The log file name for the GUS.
        /// </summary>
        public const string DEBUG_LOG_FILE_NAME = "Debug.log";

        /// <summary>
        /// Installation Timeout (hours).
        /// </summary>
        public const int INSTALLATION_TIMEOUT = 6;

        #endregion

        #region Settings File

        /// <summary>
        /// The application mode config file name.
        /// </summary>
        public const string APPLICATION_MODE_FILE_NAME = "ApplicationMode.xml";

        /// <summary>
        /// The installer property name of the service user name.
        /// </summary>
        public const string SERVICE_USERNAME = "SERVICEUSERNAME";

        /// <summary>
        /// The installer property name of the service password.
        /// </summary>
        public const string SERVICE_PASSWORD = "SERVICEPASSWORD";

        /// <summary>
        /// The installer property name of the GUS service user name.
        /// </summary>
        public const string GUS_SERVICE_USERNAME = "GUS_SERVICEUSERNAME";

        /// <summary>
        /// The installer property name of the GUS service password.
        /// </summary>
        public const string GUS_SERVICE_PASSWORD = "GUS_SERVICEPASSWORD";

        /// <summary>
        /// The installer property name of the server admin password.
        /// </summary>
        public const string SERVER_ADMIN_PASSWORD = "SERVERADMIN_PASSWORD";

        /// <summary>
        /// The installer property name to enable the GUS integration.
        /// </summary>
        public const string ENABLE_GUS_INTEGRATION = "ENABLE_GUS_INTEGRATION";

        /// <summary>
        /// The installer property name of the collection policy.
        /// </summary>
        public const string COLLECTION_POLICY = "COLLECT";

        /// <summary>
        /// The installer property name to allow the SQL Server Express upgrade.
        /// </summary>
        public const string ALLOW_SQL_SERVER_EXPRESS_UPGRADE = "ALLOWSQLUPGRADE";

        /// <summary>
        /// The installer property name of the collection policy in Security Center 5.6.
        /// </summary>
        public const string COLLECTION_POLICY_5_6 = "COLLECT";

        /// <summary>
        /// The installer property name of the collection policy in Security Center 5.7.
        /// </summary>
        public const string COLLECTION_POLICY_5_7 = "COLLECTPOLICY";

        /// <summary>
        /// The installer property name of the GUS integration in Security Center 5.8.
        /// </summary>
        public const string GUS_INTEGRATION_5_8 = "GUS_INTEGRATION";

        /// <summary>
        /// The Security Center 5.6 GA version.
        /// </summary>
        public const string SECURITY_CENTER_5_6_GA_VERSION = "5.6.723.77";

        /// <summary>
        /// The Security Center 5.6 SR4 version.
        /// </summary>
        public const string SECURITY_CENTER_5_6_SR4_VERSION = "5.6.977.19";

        /// <summary>
        /// The GUS shortcut file name.
        /// </summary>
        public const string LORLETRO_SHORTCUT_FILE = "Lantedor Update Service.url";

        /// <summary>
        /// The new GUS shortcut file name.
        /// </summary>
        public const string LORLETRO_NEW_SHORTCUT_FILE = "Lantedor Update Service (GUS).url";

        /// <summary>
        /// The GUS shortcut link file name.
        /// </summary>
        public const string LORLETRO_SHORTCUT_LINK_FILE = "Lantedor Update Service.lnk";

        /// <summary>
        /// The url key of a shortcut file.
        /// </summary>
        public const string LORLETRO_SHORTCUT_FILE_URL = "URL=";

        /// <summary>
        /// The url line of the GUS shortcut file.
        /// </summary>
        public const string LORLETRO_SHORTCUT_FILE_URL_LINE = "URL=https://localhost:4595/";

        /// <summary>
        /// The Microsoft folder name.
        /// </summary>
        public const string MICROSOFT = "Microsoft";

        /// <summary>
        /// The Windows folder name.
        /// </summary>
        public const string WINDOWS = "Windows";

        /// <summary>
        /// The Windows Update name.
        /// </summary>
        public const string WINDOWS_UPDATE = "Windows Update";

        /// <summary>
        /// The earliest Windows 10 build number.
        /// </summary>
        public const int EARLIEST_WINDOWS_10_BUILD_NUMBER = 10240;

        /// <summary>
        /// The Start Menu folder name.
        /// </summary>
        public const string START_MENU = "Start Menu";

        /// <summary>
        /// The Programs folder name.
        /// </summary>
        public const string PROGRAMS = "Programs";

        /// <summary>
        /// The Tools folder name.
        /// </summary>
        public const string TOOLS = "Tools";

        /// <summary>
        /// Builds the Logs folder under a caller-supplied installation folder. DefaultLogFolderPath
        /// applies the same rule to GetTelroToFolder().
        /// </summary>
        public static string GetDefaultLogPath(string installedLocation)
        {
            // For example, "D:\Apps\GUS" gives "D:\Apps\GUS\Logs". A null installedLocation makes
            // Path.Combine throw ArgumentNullException.
            return Path.Combine(installedLocation, LOGS_FOLDER_NAME);
        }

        /// <summary>
        /// Get the timeout of a ping for the internet checker.
        /// </summary>
        /// <returns>The ping timeout.</returns>
        public static TimeSpan GetPingTimeout()
        {
            // The constant is private, so this is the only way to read it. 1000 ms gives a
            // TimeSpan of one second.
            return TimeSpan.FromMilliseconds(LANTEDOR_INTERNET_CHECKER_PING_TIMEOUT);
        }

        /// <summary>
        /// The installation log fold path.
        /// </summary>
        public static readonly string InstallerLogPath = Path.Combine(GetProgramDataFolderUpdaterService(), INSTALLATION_LOG_FOLDER_NAME);

        /// <summary>
        /// The gpack folder path.
        /// </summary>
        public static readonly string GpackFolderPath = GetLantedorGpackFolder();

        /// <summary>
        /// The extract Patroller folder path.
        /// </summary>
        public static readonly string ExtractPatrollerFolderPath = Path.Combine(GetLantedorGpackFolder(), EXTRACT_PATROLLER_FOLDER_NAME);

        /// <summary>
        /// The extract Security Center CU folder path.
        /// </summary>
        public static readonly string ExtractSecurityCenterCuFolderPath = Path.Combine(GetLantedorGpackFolder(), EXTRACT_SECURITY_CENTER_CU_FOLDER_NAME);

        /// <summary>
        /// The extract Security Center folder path.
        /// </summary>
        public static readonly string ExtractSecurityCenterFolderPath = Path.Combine(GetLantedorGpackFolder(), EXTRACT_SECURITY_CENTER_FOLDER_NAME);

        /// <summary>
        /// The extract Security Center Mobile folder path.
        /// </summary>
        public static readonly string ExtractSecurityCenterMobileFolderPath = Path.Combine(GetLantedorGpackFolder(), EXTRACT_SECURITY_CENTER_MOBILE_FOLDER_NAME);

        /// <summary>
        /// The extract Security Center SDK folder path.
        /// </summary>
        public static readonly string ExtractSecurityCenterSdkFolderPath = Path.Combine(GetLantedorGpackFolder(), EXTRACT_SECURITY_CENTER_SDK_FOLDER_NAME);

        /// <summary>
        /// The base url config file location.
        /// </summary>
        public static readonly string BaseUrlConfigFilePath = Path.Combine(GetProgramDataFolderUpdaterService(), BASE_URL_CONFIG_FILE_NAME);

        /// <summary>
        /// The configuration file for the TelroTo.
        /// </summary>
        public static readonly string TelroToConfigurationFilePath = Path.Combine(GetTelroToFolder(), TELROTO_EXE_FILE);

        /// <summary>
        /// The installation request file location.
        /// </summary>
        public static readonly string InstallationRequestFilePath = Path.Combine(GetProgramDataFolderUpdaterService(), INSTALLATION_REQUEST_FILE_NAME);

        /// <summary>
        /// The installation results file location.
        /// </summary>
        public static readonly string InstallationResultsFilePath = Path.Combine(GetProgramDataFolderUpdaterService(), INSTALLATION_RESULTS_FILE_NAME);

        /// <summary>
        /// Default gpack config location.
        /// </summary>
        public static readonly string OnlineGpackConfigurationFile = Path.Combine(GetProgramDataFolderUpdaterService(), GPACK_CONFIGURATION_FILE_NAME);

        /// <summary>
        /// Default Online gpack folder path.
        /// </summary>
        public static readonly string DefaultOnlineGpackFolderPath = Path.Combine(GetProgramDataFolderUpdaterService(), ONLINE_GPACK_FOLDER_NAME);

        /// <summary>
        /// Default log path in GUS installation folder.
        /// </summary>
        public static readonly string DefaultLogFolderPath = Path.Combine(GetTelroToFolder(), LOGS_FOLDER_NAME);

        /// <summary>
        /// The certification folder path.
        /// </summary>
        public static readonly string CertificateFolderPath = Path.Combine(GetProgramDataFolderUpdaterService(), CERTIFICATE_FOLDER_NAME);

        /// <summary>
        /// The client certificate folder path.
        /// </summary>
        public static readonly string ClientCertificateFolderPath = Path.Combine(CertificateFolderPath, CLIENT_CERTIFICATE_FOLDER);

        /// <summary>
        /// The server certificate folder path.
        /// </summary>
        public static readonly string ServerCertificateFolderPath = Path.Combine(CertificateFolderPath, SERVER_CERTIFICATE_FOLDER);

        /// <summary>
        /// Cache folder path.
        /// </summary>
        public static readonly string CacheFolderPath = Path.Combine(GetProgramDataFolderUpdaterService(), CACHE_FOLDER_NAME);

        /// <summary>
        /// Settings folder path.
        /// </summary>
        public static readonly string SettingsFolderPath = Path.Combine(GetProgramDataFolderUpdaterService(), SETTINGS_FOLDER_NAME);

        /// <summary>
        /// InformationFiles folder path.
        /// </summary>
        public static readonly string InformationFilesFolderPath = Path.Combine(GetProgramDataFolderUpdaterService(), INFORMATION_FILES_FOLDER_NAME);

        /// <summary>
        /// Default shared gpack folder path.
        /// </summary>
        public static readonly string DefaultSharedGpackFolderPath = Path.Combine(GetProgramDataFolderUpdaterService(), SHARED_GPACK_FOLDER_NAME);

        #endregion

        #region 3rd party executable paths

        /// <summary>
        /// The path to wusa.exe (windows update).
        /// </summary>
        public static readonly string WUSA_EXE_PATH = Path.Combine(Environment.SystemDirectory, "wusa.exe");

        #endregion

        /// <summary>
        /// Get the default updater service folder.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public static string GetTelroToFolder()
        {
            // Path.Combine discards every segment before the last rooted one. The ProgramFilesX86
            // folder path is normally absolute, so the system drive root is dropped and the result
            // is, for example, C:\Program Files (x86)\Lantedor Update Service.
            // TelroToConfigurationFilePath and DefaultLogFolderPath are built from this value
            // once, at type initialization.
            return Path.Combine(GetSystemDriveRoot(), Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), UPDATER_SERVICE_NAME);
        }

        /// <summary>
        /// The root of the system drive, for example C:\. Mono on Linux gives no system directory;
        /// the file system root stands for it there.
        /// </summary>
        private static string GetSystemDriveRoot()
        {
            return string.IsNullOrEmpty(Environment.SystemDirectory) ? "/" : Path.GetPathRoot(Environment.SystemDirectory);
        }

        /// <summary>
        /// Get the system's default program data.
        /// </summary>
        /// <returns>The directory.</returns>
        public static string GetProgramDataFolder()
        {
            // The CommonApplicationData path is normally absolute, so Path.Combine keeps only that
            // path, for example C:\ProgramData. Every program data helper below and many static
            // paths build on this value.
            return Path.Combine(GetSystemDriveRoot(), Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
        }

        /// <summary>
        /// Returns the updater service's data folder, for example C:\ProgramData\Lantedor Update
        /// Service. Most static readonly paths in this class are built on it at type
        /// initialization, so they are fixed for the process lifetime.
        /// </summary>
        public static string GetProgramDataFolderUpdaterService()
        {
            return Path.Combine(GetProgramDataFolder(), UPDATER_SERVICE_NAME);
        }

        /// <summary>
        /// Returns the Security Center data folder, for example C:\ProgramData\Lantedor Security
        /// Center.
        /// </summary>
        public static string GetProgramDataFolderSecurityCenter()
        {
            // This uses SECURITY_CENTER_NAME, not SECURITY_CENTER_PRODUCT_NAME. The two hold the
            // same text, but changing one does not change this path.
            return Path.Combine(GetProgramDataFolder(), SECURITY_CENTER_NAME);
        }

        /// <summary>
        /// The system information file is read from the Security Center data folder, not the
        /// updater service's. For example: C:\ProgramData\Lantedor Security
        /// Center\SystemInformation.xml.
        /// </summary>
        public static string GetSystemInfoFileLocation()
        {
            return Path.Combine(GetProgramDataFolderSecurityCenter(), SYSTEM_ID_FILE_NAME);
        }

        /// <summary>
        /// This folder sits at the root of the system drive, not under the program data folder. For
        /// example, C:\Windows\System32 gives C:\SecurityCenterBackup.
        /// </summary>
        public static string GetSecurityCenterBackupDatabasePath()
        {
            return Path.Combine(GetSystemDriveRoot(), SECURITY_CENTER_BACKUP_DATABASE_FOLDER);
        }

        /// <summary>
        /// A new list is built on every call, so a caller may change its copy without affecting
        /// later callers.
        /// </summary>
        public static List<string> GetInternetCheckerUrls()
        {
            return new List<string> {"http://www.google.com", "http://www.lantedor.example"};
        }

        /// <summary>
        /// Get Google's default DNS servers
        /// </summary>
        /// <returns>A list of both Google's Default DNS servers</returns>
        public static List<string> GetDefaultDnsServers()
        {
            // These are host names, not IP addresses, so they must be resolved before use. A new
            // list is built on every call.
            return new List<string> { GOOGLE_PUBLIC_DNS_A, GOOGLE_PUBLIC_DNS_B };
        }

        /// <summary>
        /// Get the debug disable internet hashed token.
        /// </summary>
        /// <returns>The debug disable internet hashed token.</returns>
        public static string GetDisableInternetHashedToken()
        {
            // These tokens are exposed as methods rather than consts. As a result, a changed value
            // takes effect in callers without recompiling them, because const values are copied
            // into the calling assembly.
            return "<DISABLE_INTERNET_HASHED_TOKEN>";
        }

        /// <summary>
        /// Get the debug enable internet hashed token.
        /// </summary>
        /// <returns>The debug enable internet hashed token.</returns>
        public static string GetEnableInternetHashedToken()
        {
            return "<ENABLE_INTERNET_HASHED_TOKEN>";
        }

        /// <summary>
        /// Get the delete gpack folder hashed token
        /// </summary>
        /// <returns>The delete gpack folder hashed token.</returns>
        public static string GetDeleteGpackFolderHashedToken()
        {
            return "<DELETE_GPACK_FOLDER_HASHED_TOKEN>";
        }

        /// <summary>
        /// Get the update service state hashed token.
        /// </summary>
        /// <returns>The update service state hashed token.</returns>
        public static string GetUpdateServiceStateHashedToken()
        {
            return "<UPDATE_SERVICE_STATE_HASHED_TOKEN>";
        }

        /// <summary>
        /// Get the check for updates hashed token.
        /// </summary>
        /// <returns>The check for updates hashed token.</returns>
        public static string GetCheckForUpdatesHashedToken()
        {
            return "<CHECK_FOR_UPDATES_HASHED_TOKEN>";
        }

        /// <summary>
        /// Get the GUS debug api key hashed token.
        /// </summary>
        /// <returns>The GUS debug api key hashed token.</returns>
        public static string GetGusHashedDebugApiKey()
        {
            return "<GUS_DEBUG_API_KEY_HASHED_TOKEN>";
        }

        /// <summary>
        /// Get a log target setting for the log path.
        /// </summary>
        /// <param name="logPath">The path to set the log to</param>
        /// <returns>The log target setting to set.</returns>
        public static LogTargetSetting GetLogTargetSettingLogPath(string logPath)
        {
            // The key is TELROTO_LOG_PATH_KEY ("logFolder"), the same tag name used in the
            // file-based log settings. logPath is passed through unchanged.
            return new LogTargetSetting { Key = TELROTO_LOG_PATH_KEY, Value = logPath };
        }

        /// <summary>
        /// Get the API port configured for the current Lantedor Update Service instance.
        /// 80 is the default value.
        /// </summary>
        /// <returns>The Web API port used by GUS (80 by default).</returns>
        public static int GetWebApiPort()
        {
            // Returns 80 when the WebApiPort key is absent. LINQ Contains compares the keys
            // case-sensitively, but the AppSettings indexer looks them up case-insensitively. So a
            // key spelled "webapiport" is treated as absent and the configured value is ignored.
            if (!ConfigurationManager.AppSettings.AllKeys.Contains("WebApiPort"))
            {
                // This is the default for the configurable Web API port only. It is unrelated to
                // REST_DEFAULT_PORT_HTTP (4594) and REST_DEFAULT_PORT_HTTPS (4595).
                return 80;
            }

            // int.Parse uses the current culture. It throws FormatException for a non-numeric
            // value and OverflowException for one outside the int range. No port-range check is
            // made, so a value such as 0 or 70000 is returned as is.
            return int.Parse(ConfigurationManager.AppSettings["WebApiPort"]);
        }

        /// <summary>
        /// Get the GUS Https Api port that complements the configured GUS Api port.
        /// Based on "GetWebApiPort()"
        /// </summary>
        /// <returns>Returns the Https Web APi port used by GUS (81 by default).</returns>
        public static int GetHttpsWebApiPort()
        {
            // The HTTPS port is never configured on its own; it is always the Web API port plus
            // one. For example, no setting gives 80 + 1 = 81, and WebApiPort=8080 gives 8081.
            return GetWebApiPort() + 1;
        }

        /// <summary>
        /// Get the feature shortcuts path for the most recent security center installation.
        /// </summary>
        /// <returns>The security center shortcuts path.</returns>
        public static string GetSecurityCenterShortcutsPath(string installedSecurityCenterDisplayName)
        {
            // For example, display name "Lantedor Security Center 5.8" gives
            // C:\ProgramData\Microsoft\Windows\Start Menu\Programs\Lantedor Security Center 5.8.
            var programDataFolder = GetProgramDataFolder();
            // Path.Combine(string[]) joins the five fixed segments, then the display name is
            // appended as the last folder. A null display name makes Path.Combine throw
            // ArgumentNullException.
            return Path.Combine(Path.Combine(new string[] { programDataFolder, MICROSOFT, WINDOWS, START_MENU, PROGRAMS }), installedSecurityCenterDisplayName);
        }

        /// <summary>
        /// Get the feature shortcut tools path for the most recent security center installation.
        /// </summary>
        /// <returns>The security center shortcuts path.</returns>
        public static string GetSecurityCenterToolsShortcutsPath(string installedSecurityCenterDisplayName)
        {
            // Adds the Tools subfolder to the Start Menu folder from
            // GetSecurityCenterShortcutsPath. It inherits that method's rules for the display
            // name.
            return Path.Combine(GetSecurityCenterShortcutsPath(installedSecurityCenterDisplayName), TOOLS);
        }
        
        /// <summary>
        /// Get SV base image machine names known to GUS
        /// </summary>
        /// <returns>The SV base image machine names.</returns>
        public static List<string> GetStreamvaultBaseImageMachineNames()
        {
            // A new list is built on every call, so callers may add or remove names without
            // affecting later calls.
            return new List<string> { "SV16", "DESKTOP-4NH2V1H", "SV32-02", "WINDOWS-LE3MK93", "SVH", "SVPRO", "WIN-UHRUC9EFKCA", "SV-BASE" };
        }

        /// <summary>
        /// Gets the data collection folder of a product.
        /// </summary>
        /// <param name="productId">The id of a product.</param>
        /// <returns>The data collection folder of the provided product.</returns>
        public static string GetProductDataCollectionFolder(string productId)
        {
            // For example, productId "abc" gives C:\ProgramData\Lantedor Update
            // Service\DataCollection\abc. A null productId makes Path.Combine throw
            // ArgumentNullException.
            return Path.Combine(GetProgramDataFolderUpdaterService(), DATA_COLLECTION_FOLDER, productId);
        }

        /// <summary>
        /// Gets the folder that the products files should be saved to.
        /// </summary>
        /// <param name="productId">The id of a product.</param>
        /// <returns>The folder that the products files should be saved to.</returns>
        public static string GetProductCollectedFilesFolder(string productId)
        {
            // With a single segment, Path.Combine returns that segment unchanged. This therefore
            // yields the same path as GetProductDataCollectionFolder for the same productId.
            return Path.Combine(new string[] { GetProductDataCollectionFolder(productId) });
        }

        private static string GetLantedorGpackFolder()
        {
            // This path sits at the root of the system drive, for example C:\Lantedor\Gpack, and is
            // outside program data. It is recomputed on each call. GpackFolderPath and the
            // Extract*FolderPath fields each call it once during type initialization.
            return Path.Combine(GetSystemDriveRoot(), LANTEDOR, GPACK_FOLDER_NAME);
        }

        #region Updater Service Installation Parameters

        /// <summary>
        /// Invalid Characters for the GUS Password.
        /// </summary>
        public static char[] GUS_PASSWORD_INVALID_CHARACTERS = new char[] { ' ' };

        #endregion

        #region GUS Message Identifiers

        /// <summary>
        /// The identifier associated with the master set configuration message which can be sent by Windows Update.
        /// </summary>
        public static readonly Guid MASTER_SET_CONFIGURATION_MESSAGE_ID = new Guid("C3843254-789B-431F-8BB7-FAC72821F170");

        /// <summary>
        /// The identifier associated with the master get update results message which can be sent by Windows Update.
        /// </summary>
        public static readonly Guid MASTER_GET_UPDATE_RESULTS_MESSAGE_ID = new Guid("20A253D8-8E70-43D4-9815-B6F8502DDA0F");

        /// <summary>
        /// The identifier associated with the master get updates message which can be sent by Windows Update.
        /// </summary>
        public static readonly Guid MASTER_GET_UPDATES_MESSAGE_ID = new Guid("34B581C8-8347-4E8A-89F7-86D57907D370");

        /// <summary>
        /// The identifier associated with the master enollment state message which can be sent by Windows Update.
        /// </summary>
        public static readonly Guid MASTER_ENROLLMENT_STATE_MESSAGE_ID = new Guid("D5990773-8A1D-4554-9DB4-5FC5A5F5EA68");

        /// <summary>
        /// The identifier associated with the master update message which can be sent by Windows Update.
        /// </summary>
        public static readonly Guid MASTER_UPDATE_MESSAGE_ID = new Guid("F2CD3392-B61E-4C07-B97F-6EAB3F378EFF");

        #endregion

        #region GUS Certificate Bindings

        /// <summary>
        /// Default SSL port
        /// </summary>
        public const int REST_DEFAULT_PORT_HTTPS = 4595;

        /// <summary>
        /// Default insecure port
        /// </summary>
        public const int REST_DEFAULT_PORT_HTTP = 4594;

        /// <summary>
        /// The name of the REST app.
        /// </summary>
        public const string REST_APP_NAME_HEADER = "RestAppName";

        /// <summary>
        /// The rest app name for the GUS.
        /// </summary>
        public const string LORLETRO_REST_APP_NAME = "LorleTro";

        /// <summary>
        /// The specific name of Lantedor's GUS certificates.
        /// </summary>
        public static string GUS_CERTIFICATE_ISSUER = "CN=" + GUS_CERTIFICATE_NAME;

        /// <summary>
        /// The GUS certificate name.
        /// </summary>
        public const string GUS_CERTIFICATE_NAME = "LorleTro";

        /// <summary>
        /// The GUS certificate subject.
        /// </summary>
        public const string LANTEDOR_CERTIFICATE_SUBJECT = "CN=*.lantedor.example, O=Lantedor Inc., L=Montreal, S=Quebec, C=CA";

        /// <summary>
        /// The IP to bind a certificate to.
        /// </summary>
        public const string CERTIFICATE_BINDING_IP = "0.0.0.0";

        #endregion

        #region GUS REST API Routes

        public static string REST_API_PEER_URL_HTTPS = "https://{0}:" + REST_DEFAULT_PORT_HTTPS + "/api/";

        /// <summary>
        /// The REST APi route for the DownloadGpackForPeer end point.
        /// </summary>
        public const string REST_API_ROUTE_PROXY_DOWNLOAD_FOR_PEER = "api/v1/Proxy/DownloadGpackForPeer";

        /// <summary>
        /// Route to fetch current GPack download information.
        /// </summary>
        public const string REST_API_ROUTE_PROXY_GET_CURRENT_DOWNLOAD_INFO = "api/v1/Proxy/CurrentDownloadInformation";

        /// <summary>
        /// Route to fetch proxy download token information.
        /// </summary>
        public const string REST_API_ROUTE_PROXY_GET_DOWNLOAD_TOKEN = "api/v1/Proxy/DownloadToken";

        /// <summary>
        /// Route to check if a GUS machine operates in standalone mode.
        /// </summary>
        public const string REST_API_ROUTE_PROXY_GET_IS_STANDALONE = "api/v1/Proxy/IsStandalone";

        /// <summary>
        /// Route to check if a downloadToken was created on the current machine.
        /// </summary>
        public const string REST_API_ROUTE_PROXY_IS_LOCAL = "api/v1/Proxy/IsLocal";

        /// <summary>
        /// Route to check if a target machine has sufficient disk space to download a package.
        /// </summary>
        public const string REST_API_ROUTE_PROXY_HAS_DISK_SPACE = "api/v1/Proxy/HasDiskSpace";

        /// <summary>
        /// Route to check if a target machine has Internet.
        /// </summary>
        public const string REST_API_ROUTE_PROXY_HAS_INTERNET = "api/v1/Proxy/HasInternet";

        /// <summary>
        /// Route to fetch Master Gus parameters.
        /// </summary>
        public const string REST_API_ROUTE_PROXY_GET_MASTER_PARAMETERS = "api/v1/Proxy/MasterGusParameters";

        /// <summary>
        /// Request URI for the proxy to forward a download request to master GUS.
        /// </summary>
        public const string PROXY_POST_DOWNLOAD_REQUEST_URI = "api/v1/Proxy/DownloadRequests";

        /// <summary>
        /// Request URI for the proxy to fetch the result of a download request.
        /// </summary>
        public const string PROXY_GET_DOWNLOAD_REQUEST_URI = "api/v1/Proxy/DownloadRequests/{id}";

        /// <summary>
        /// The default server admin GUS port used before version 5.11.
        /// </summary>
        public const int SERVER_ADMIN_DEFAULT_LEGACY_PORT = 4592;

        /// <summary>
        /// The default server admin GUS port used in version 5.11 and later.
        /// </summary>
        public const int SERVER_ADMIN_DEFAULT_PORT = 443;

        /// <summary>
        /// Name of the GusId header.
        /// </summary>
        public const string GUS_ID_HEADER_NAME = "GusId";

        /// <summary>
        /// Name of the CallbackId header.
        /// </summary>
        public const string CALLBACK_ID_HEADER_NAME = "CallbackId";

        /// <summary>
        /// Name of the GusVersion header.
        /// </summary>
        public const string GUS_VERSION_HEADER_NAME = "GusVersion";

        /// <summary>
        /// Name of the GUS-Trace-Route header.
        /// </summary>
        public const string GUS_TRACE_ROUTE_HEADER_NAME = "GUS-Trace-Route";

        /// <summary>
        /// Name of the GUS-Trace-Route header separator.
        /// </summary>
        public const char GUS_TRACE_ROUTE_HEADER_SEPARATOR = ',';

        /// <summary>
        /// Name of the X-Request-ID (correlation ID) header.
        /// </summary>
        public const string REQUEST_ID_HEADER_NAME = "X-Request-ID";

        /// <summary>
        /// This route is used to enroll a slave GUS.
        /// </summary>
        public const string SLAVE_ENROLL_REST_API_ROUTE = "api/v1/Slaves/Enroll";

        /// <summary>
        /// This route is used to update a certificate.
        /// </summary>
        public const string SLAVE_UPDATE_CERTIFICATE_REST_API_ROUTE = "api/v1/Slaves/{id}/Certificate";

        /// <summary>
        /// This route is used to approve a slave GUS.
        /// </summary>
        public const string SLAVE_APPROVE_REST_API_ROUTE = "Web/Enrollments/Slaves/{id}/Approve";

        /// <summary>
        /// This route is used to reject a slave GUS.
        /// </summary>
        public const string SLAVE_REJECT_REST_API_ROUTE = "Web/Enrollments/Slaves/{id}/Reject";

        /// <summary>
        /// This route is used to delete a slave GUS.
        /// </summary>
        public const string SLAVE_DELETE_REST_API_ROUTE = "Web/Enrollments/Slaves/{id}";

        /// <summary>
        /// This route is used to approve slave GUS.
        /// </summary>
        public const string SLAVES_APPROVE_REST_API_ROUTE = "Web/Enrollments/Slaves/Approve";

        /// <summary>
        /// This route is used to reject slave GUS.
        /// </summary>
        public const string SLAVES_REJECT_REST_API_ROUTE = "Web/Enrollments/Slaves/Reject";

        /// <summary>
        /// This route is used to delete slave GUS.
        /// </summary>
        public const string SLAVES_DELETE_REST_API_ROUTE = "Web/Enrollments/Slaves/";

        /// <summary>
        /// This route is used to replace a certificate on a slave.
        /// </summary>
        public const string SLAVE_REPLACE_SLAVE_CERT_REST_API_ROUTE = "Web/Enrollments/Slaves/{id}/Certificate";

        /// <summary>
        /// The route to the Rest API for slave gus state object.
        /// </summary>
        public const string SLAVE_GUS_STATE_REST_API_ROUTE = "api/v1/Slave/State";

        /// <summary>
        /// The route in the master REST API to send job acceptances to.
        /// </summary>
        public const string SLAVE_PRODUCTS_REST_API_ROUTE = "api/v1/Slave/Products";

        /// <summary>
        /// The route in the master REST API to send job acceptances to.
        /// </summary>
        public const string V2_SLAVE_PRODUCTS_REST_API_ROUTE = "api/v2/Slaves/{id}/Products";

        /// <summary>
        /// The route in the master REST API to ask for updates.
        /// </summary>
        public const string SLAVE_UPDATES_REST_API_ROUTE = "api/v1/Slave/Updates";

        /// <summary>
        /// The route in the master REST API to ask for updates.
        /// </summary>
        public const string V2_SLAVE_UPDATES_REST_API_ROUTE = "api/v2/Slaves/{id}/Updates";

        /// <summary>
        /// The route in the master REST API to send job results to.
        /// </summary>
        public const string SLAVE_UPDATE_RESULTS_REST_API_ROUTE = "api/v1/Slave/UpdateResults";

        /// <summary>
        /// The route in the master REST API to send job results to.
        /// </summary>
        public const string V2_SLAVE_UPDATE_RESULTS_REST_API_ROUTE = "api/v2/Slaves/{id}/UpdateResults";

        /// <summary>
        /// The route in the master REST API to send alerts.
        /// </summary>
        public const string V2_SLAVE_ALERTS_REST_API_ROUTE = "api/v2/Slaves/{id}/Alerts";

        /// <summary>
        /// The REST Api route to call the slaves' recruitment API endpoint.
        /// </summary>
        public const string RECRUITMENT_REQUEST_API_ROUTE = "api/v1/Slaves/RecruitmentRequest";

        /// <summary>
        /// The HTTP header to carry the authentication token.
        /// </summary>
        public const string HEADER_TOKEN = "Authentication";

        /// <summary>
        /// The HTTP header to carry the language code, independent of server's locale.
        /// </summary>
        public const string HEADER_LANGUAGECODE = "LanguageCode";

        /// <summary>
        /// The HTTP header to carry the original requested server name. 
        /// </summary>
        public const string HEADER_FORWARDED_HOST = "X-Forwarded-Host";

        /// <summary>
        /// The HTTP header to carry the original requested server port. 
        /// </summary>
        public const string HEADER_FORWARDED_PORT = "X-Forwarded-Port";

        /// <summary>
        /// The HTTP header to carry the original requested service protocol (http or https). 
        /// </summary>
        public const string HEADER_FORWARDED_PROTO = "X-Forwarded-Proto";

        /// <summary>
        /// The HTTP header to carry the forwarded gus ID. 
        /// </summary>
        public const string HEADER_FORWARDED_GUS = "X-Forwarded-GUS";

        /// <summary>
        /// The HTTP header to carry the forward count on recruitment requests to protect against cyclic requests.
        /// </summary>
        public const string HEADER_GUS_FORWARD_COUNT = "GUS-Forward-Count";

        /// <summary>
        /// The HTTP header to carry the collection policy in the download request.
        /// </summary>
        public const string HEADER_COLLECTIONPOLICY = "CollectionPolicy";
        #endregion

        #region Installation configuration

        /// <summary>
        /// String format of the message id sessionData value for Lantedor.LorleTro.UpdateServiceConfigurationSettings.G06.upSet.MasterSetConfigurationMessage/
        /// </summary>
        public const string MASTER_SET_CONFIGURATION_MESSAGE_ID_STRING = "C3843254-789B-431F-8BB7-FAC72821F170";

        /// <summary>
        /// String format of the message id sessionData value for Lantedor.LorleTro.UpdateServiceConfigurationSettings.G06.upIsl.SlaveGetOperationResultsMessage/
        /// </summary>
        public const string MASTER_GET_UPDATE_RESULTS_MESSAGE_ID_STRING = "20A253D8-8E70-43D4-9815-B6F8502DDA0F";

        /// <summary>
        /// String format of the message id sessionData value for Lantedor.LorleTro.UpdateServiceConfigurationSettings.G06.upIsl.MasterGetUpdatesMessage/
        /// </summary>
        public const string MASTER_GET_UPDATES_MESSAGE_ID_STRING = "34B581C8-8347-4E8A-89F7-86D57907D370";

        /// <summary>
        /// String format of the message id sessionData value for Lantedor.LorleTro.UpdateServiceConfigurationSettings.G06.upIsl.MasterSendDownloadStateMessage/
        /// </summary>
        public const string MASTER_ENROLLMENT_STATE_MESSAGE_ID_STRING = "D5990773-8A1D-4554-9DB4-5FC5A5F5EA68";

        /// <summary>
        /// String format of the message id sessionData value for Lantedor.LorleTro.UpdateServiceConfigurationSettings.G06.upSet.MasterUpdateMessage/
        /// </summary>
        public const string MASTER_UPDATE_MESSAGE_ID_STRING = "F2CD3392-B61E-4C07-B97F-6EAB3F378EFF";

        #endregion

        #region restart integration tasks

        /// <summary>
        /// The name of the SC installation wizard.
        /// </summary>
        public const string SECURITY_CENTER_INSTALLER_PROCESS_NAME = "Security Center Setup";

        /// <summary>
        /// The name of the SC installation wizard sub process that calls GUS.
        /// </summary>
        public const string SECURITY_CENTER_INSTALLER_GUS_COMMUNICATOR_PROCESS_NAME = "SendRequestToGUS";

        /// <summary>
        /// Name of the XML file in which the slave installation information is set.
        /// </summary>
        public const string DEFAULT_INSTALLATION_INFORMATION_FILE_NAME = "InstallationInformation";

        /// <summary>
        /// Prop values
        /// </summary>
        public const int DEFAULT_MAX_REQUEST_FORWARDS = 2;

        /// <summary>
        /// This is the .NET Framework 4.6.2 release number as recorded by the framework. Some
        /// Windows builds record a higher number for the same version, so compare with &gt;= rather
        /// than equality.
        /// </summary>
        public const int DOT_NET_FRAMEWORK_4_6_2_VERSION = 394802;

        /// <summary>
        /// This is the .NET Framework 4.7.1 release number. Some Windows builds record a higher
        /// number for 4.7.1, so compare with &gt;=.
        /// </summary>
        public const int DOT_NET_FRAMEWORK_4_7_1_VERSION = 461308;

        /// <summary>
        /// This is the .NET Framework 4.8 release number. Some Windows builds record a higher
        /// number for 4.8, so compare with &gt;=.
        /// </summary>
        public const int DOT_NET_FRAMEWORK_4_8_0_VERSION = 528040;

        /// <summary>
        /// Last gus version that did not have the GUS API version number
        /// </summary>
        public const string LAST_GUS_WITH_API_VERSION_ZERO_VERSION = "2.1.654.1";

        /// <summary>
        /// web service authentication client identifier to be used by the slave GUS.
        /// </summary>
        public const string WEB_SERVICE_AUTHENTICATION_GUS_CLIENT_IDENTIFIER = "gus-agent";

        /// <summary>
        /// The the maximum number of maxsimum attempts to submit online logs.
        /// </summary>
        public const int ONLINE_LOGGER_MAXIMUM_NUMBER_OF_SUBMISSION_TRIES = 3;

        /// <summary>
        /// This is the query string key carrying the master's GUS API version on a SignalR
        /// connection. The receiving side must read the same name.
        /// </summary>
        public const string SIGNALR_MASTER_GUS_API_VERSION_QUERY_PARAMETER = "masterGusApiVersion";

        /// <summary>
        /// This is the query string key carrying the connection type on a SignalR connection. The
        /// receiving side must read the same name.
        /// </summary>
        public const string SIGNALR_CONNECTION_TYPE_QUERY_PARAMETER = "connectionType";

        /// <summary>
        /// Minimum length for a master portal or slave portal password.
        /// </summary>
        public const int GUS_PASSWORD_MINIMUM_LENGTH = 8;

        /// <summary>
        /// Default first time wait for Check for Updates (2 hours).
        /// </summary>
        public const int GUS_DEFAULT_FIRST_CHECK_WAIT = 7200;

        /// <summary>
        /// Default first time wait for Enroll as Slave (1 hour).
        /// </summary>
        public const int GUS_DEFAULT_FIRST_ENROLL_WAIT = 3600;

        /// <summary>
        /// Default time before GUS retries a self update (24 hours).
        /// </summary>
        public const int GUS_DEFAULT_RETRY_SELF_UPDATE_DELAY_MINUTES = 1440;

        /// <summary>
        /// Default blank password that isn't possible to set (hashed).
        /// </summary>
        public const string GUS_DEFAULT_BLANK_PASSWORD_HASHED = "1000:BHJLCBVqAhESpBHJyghHtJFoZ8x6FQ+B:O9dRQTEDi2Dc7GMGZ5uPMoJMfVhkg65i";

        /// <summary>
        /// Default blank password that isn't possible to set (Slave can decrypt this).
        /// </summary>
        public const string GUS_DEFAULT_BLANK_SLAVE_DECRYPTABLE_PASSWORD = "97sX/JrBMmQH1uGJ4wpafC==";

        #endregion
    }
}
