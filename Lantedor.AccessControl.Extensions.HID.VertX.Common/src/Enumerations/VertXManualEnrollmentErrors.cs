namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

/// <summary>
/// Manual enrollment errors
/// </summary>
public enum VertXManualEnrollmentErrors
{
    /// <summary>
    /// No error
    /// </summary>
    VERTXERROR_NONE = 0,

    /// <summary>
    /// Unspecified error
    /// </summary>
    VERTXERROR_UNSPECIFIED = 1,

    /// <summary>
    /// Some input parameters are invalid
    /// </summary>
    VERTXERROR_INVALIDPARAMS = 2,

    /// <summary>
    /// The gateway's MAC address could not be retrieved
    /// </summary>
    VERTXERROR_MACADDRESSUNRETRIEVABLE = 3,

    /// <summary>
    /// The Gateway's firmware version could not be retrieved
    /// </summary>
    VERTXERROR_FIRMWAREVERSIONUNRETRIEVABLE = 4,

    /// <summary>
    /// The Gateway has an unsupported firmware version
    /// </summary>
    VERTXERROR_FIRMWAREVERSIONUNSUPPORTED = 5,

    /// <summary>
    /// The Elm/Edm's firmware version is unsupported
    /// </summary>
    VERTXERROR_EDGEEVOMODULEFIRMWAREVERSIONUNSUPPORTED = 6,

    /// <summary>
    /// Explicit error for the user when he has an EDM Grp1 and an ELM Grp 1
    /// </summary>
    VERTXERROR_EDGEEVO_EDM_GRP1_AND_ELM_GRP1_CANNOT_COHABIT = 7,

    /// <summary>
    /// The configuration file of the Gateway could not be retrieved
    /// </summary>
    VERTXERROR_CFGFILEUNRETRIEVABLE = 8,

    /// <summary>
    /// The Gateway's commhost table could not be retrieved
    /// </summary>
    VERTXERROR_COMMHOSTSUNRETRIEVABLE = 9,

    /// <summary>
    /// The gateway's commcfg table could not be retrieved
    /// </summary>
    VERTXERROR_COMMCFGUNRETRIEVABLE = 10,

    /// <summary>
    /// The gateway's commmcfg could not be saved
    /// </summary>
    VERTXERROR_FAILEDSAVECOMMCFG = 11,

    /// <summary>
    /// The gateways commhosts could not be saved
    /// </summary>
    VERTXERROR_FAILEDSAVECOMMHOSTS = 12,

    /// <summary>
    /// The gateway could not be contacted
    /// </summary>
    VERTXERROR_FAILEDCONTACTGATEWAY = 13,

    /// <summary>
    /// We could not connect to the VertX
    /// </summary>
    VERTXERROR_COULDNOTCONNECT = 14,

    /// <summary>
    /// We could not contact the edge-evo API and query information
    /// </summary>
    VERTXERROR_FAILEDQUERYINFO = 15,

    /// <summary>
    /// We could not query the gateway's interface list
    /// </summary>
    VERTXERROR_FAILEDQUERYINTERFACES = 16,

    /// <summary>
    /// We could not retrieve the gateway interface's config files
    /// </summary>
    VERTXERROR_FAILEDRETRIEVECONFIG = 17,

    /// <summary>
    /// We missed some configuration files from the gateway's interfaces
    /// </summary>
    VERTXERROR_MISSINGCONFIGFILES = 18,

    /// <summary>
    /// We failed to update the gateway's timezone
    /// </summary>
    VERTXERROR_TIMEZONEERROR = 19,

    /// <summary>
    /// We failed to stop/start the gateway' services
    /// </summary>
    VERTXERROR_STARTSTOPERROR = 20,

    /// <summary>
    /// The gateway credentials are invalid
    /// </summary>
    VERTXERROR_INVALIDCREDENTIAL = 21,

    /// <summary>
    /// Port mapping does not match
    /// </summary>
    VERTXERROR_NETWORKCARDNOTBINDED = 22,

    /// <summary>
    /// Error codes are explicit and sequential; new codes should take the next free number so
    /// existing values keep their meaning.
    /// </summary>
    VERTXERROR_INVALIDINTERFACEVERSION = 23,

    VERTXERROR_DHCPDISCOVERYENROLLMENT = 24,

    /// <summary>
    /// Loss of network connectivity to VertX device.
    /// Unlike most errors, this may happen just about at any operation against VertX.
    /// </summary>
    VERTXERROR_NETWORKCONNECTIONLOST = 25,

    /// <summary>
    /// Identity database already exists inside some level/room.
    /// </summary>
    VERTXERROR_UNITALREADYEXISTS = 26,

    /// <summary>
    /// Error transitioning between HIO operation modes.
    /// Depending on the actual mode that is failing to be set, more specific conditions could apply and more specific
    /// description will be provided in log (e.g. somebody could be already using HIO, failure to enable SSL, etc.)
    /// </summary>
    VERTXERROR_HIOOPERATIONMODETRANSITIONFAILED = 27,

    /// <summary>
    /// HID API SDK provide a SecureHIO mode, but it will not be selected when this error appears during Enrollment.
    /// SecureHIO mode might be supported for certain versions of Hardware and Firmware, and it might become a dynamic
    /// process if that mode is not supported instead of a fatal error.
    /// </summary>
    VERTXERROR_SECUREMODENOTSUPPORTED = 28,

    /// <summary>
    /// VertX SSL option should be enabled prior to attempting to setup SecureHIO operation mode.
    /// Depending on the different hardware and/or firmware versions in place, telling the plugin via configuration
    /// specific HIO operation modes that SSL feature should be enabled will not happen by default. Users must explicitly
    /// indicate that an SSL Passphrase that the plugin should use to enable that function on a VertX device.
    /// </summary>
    VERTXERROR_SSLDISABLED = 29,

    VERTXERROR_UNABLETOCONFIGURETLS = 30,
    // Names the callers (021, 023, 024) use; no file gives their values, so the compiler numbers them.
    ErrorInterfaceNotCompatible,
    ErrorNetworkConnectionLost,
    ErrorBadNetworkInfo,
    ErrorNoFileWriteAccess,
    ErrorExtensionNotSupporttedSecureMode,
    ErrorBadUserPassword,
    ErrorGateway,
    ErrorGatewayAlreadyExist,
    ErrorFirmwareVersionUnavailable,
    ErrorCommHostsUnavailable,
    ErrorUsingExistingCredentialFile,
    ErrorUnitNotVisible,
    ErrorCommCfgSaveFailed,
    ErrorNetworkNotBinded,
    ErrorReaderConfigurationVerificationFailed,
    None,
    InvalidGatewayInfo,
    UnableToEstablishConnection,
    UnsupportedFirmwareVersion,
    VertXApiError,
    ConnectionTimedOut,
    UnableToSetTime,
    BAD_PASSWORD,
    BAD_EA_1,
    BAD_EA_2,
    BAD_EA_3,
    BAD_EA_4,
    NAME_RESOLUTION_FAILED,
    SOCKET_CONNECT_ERROR,
    SOCKET_SEND_ERROR,
    SOCKET_RECV_ERROR,
    SOCKET_RECV_TIMEOUT,
    MESSAGE_TOO_LONG,
    ACK_NOT_RECVD,
    ACK_INIT_TCPIP,
    UNIT_NOT_FOUND,
    EVO_INVALID_USERNAME_OR_PASSWORD,
    ACK_SAVE_NETWORK,
    TIMEOUT_ACKNACK,
    TIMEOUT_RECPT,
    INVALID_MAC_ADDRESS,
    STATIC_IP_NOT_SET,
    INVALID_LOCAL_MAC,
    SECURE_MODE_NOT_ENABLE_ON_UNIT,
    NOT_SUPPORTED_UNIT,
    NOT_LINUX,
    LINUX_INCORRECT_USERNAME_OR_PASSWORD,
    AIRLOCK_KIT_VERSION_MISMATCH,
    HID_CERTIFICATE_LIMITATION,
    COMMUNICATION_ERROR,
    DeviceDisconnected,
    AccessManagerError,
    EepromError,
    NetworkConnectionLost,
    BadArgument,
    FailedToGetCfg,
    OpinOverTlsConfigurationError,
    InvalidMac,
    FailedToGetInfo,
    FailedToGetHost,
    FailedToGetCommCfg,
    AuthenticationError,
    SecureModeNotAvailable,
    WebConfigError,
    MacAddressError,
    InvalidSslCertificate,
    UnitFirmwareLessThanMinimum,
    HioModeTransitionFailed,
    FailToSetTimeZone,
    Unknown,
    NotConnected,
    // No error, under the name the secure driver's initialisation compares with.
    Success = None,
}
