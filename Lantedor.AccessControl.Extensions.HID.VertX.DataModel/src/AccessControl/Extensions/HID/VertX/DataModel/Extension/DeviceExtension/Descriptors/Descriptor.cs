/*
 * Holds the persisted settings of one access-control unit (network addresses, encrypted passwords,
 * firmware and board type, and per-interface EEPROM, A2D, debounce and module tables) and converts
 * them to and from XML through XmlSerializer, with "Unit" as the root. The register tables live in
 * concurrent dictionaries keyed "BoardType|InterfaceID". Writers build a replacement inner list or
 * dictionary and swap it in under m_dictionaryUpdateLock, so an inner list is never edited once
 * stored. The firmware string drives IsEvo, secure-mode availability and the version ranges that
 * IsSupported checks in a static capability table before it falls back to per-type rules.
 * BoardType and the firmware version must be set before SetSecureMode runs, which Clone and the
 * XmlData setter both respect, and GetDescriptorAsync reads the unit's MAC address into a clone
 * over HTTP in secure mode or over SSH/telnet otherwise.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.FunctionCodes;
using Lantedor.AccessControl.HID.Extensions.Vertx.DataModel.UI.VertX;
using Lantedor.AccessControl.HID.Extensions.Vertx.DataModel.UI.Common;
using Lantedor.AccessControl.Interfaces.AccessManager;
using Lantedor.Platform.Audit;
using Lantedor.Security;
using Lantedor.Security.Cryptography;
using Lantedor.Security.PasswordStrengthEstimation;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Actions.Unit;
using Lantedor.AccessControl.Common.Tools;
using Lantedor.AccessControl.Extensions.HID.VertX.Auditing.Formatters;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.SSH;
using Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.VertXInfo;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors
{
    /// <summary>
    /// XmlSerializer writes only public read/write properties without XmlIgnore, so private fields
    /// reach XML only through properties such as SerialNumber, AppVersion, StaticIP or EEPROM. The
    /// root password field has no such property and is never written. The public parameterless
    /// constructor is what the serializer uses to create instances.
    /// </summary>
    [Serializable]
    [XmlRoot("Unit")]
    public class Descriptor : IDeviceExtensionDescriptor, ICloneable, IDeviceSpecificXMLFormatter, IUnitCapabilitiesSupport, IAuditable, ICanAcquireDescriptorFromUnitConnectionInfo
    {
        /// <summary>
        /// Firmware minimums for secure mode. SetSecureMode and the SECURE_MODE selector in the
        /// static table compare ParsedFirmwareVersion against them, and each of those picks one
        /// from the board type and IsEvo.
        /// </summary>
        private static readonly Version s_secureModeMinimumFirmwareVersionLegacy = new Version(2, 2, 7, 257);

        private static readonly Version s_secureModeMinimumFirmwareVersionVertxEvo = new Version(2, 3, 1, 673);

        private static readonly Version s_secureModeMinimumFirmwareVersionEdgeEvo = new Version(2, 3, 1, 730);

        public static readonly Version s_opinOverTlsMinimumFirmwareVersion = new Version(3, 7, 0, 0);

        /// <summary>
        /// Generated per instance and never copied: Clone builds its copy through a constructor, so
        /// a clone gets a new Id, while loading XML into an existing descriptor keeps its Id.
        /// </summary>
        private readonly Guid m_id = Guid.NewGuid();

        /// <summary>
        /// Every constructor overwrites this through PhysicalAddress. ToString and
        /// IsMacAddressValid both treat the all-zero form as a placeholder.
        /// </summary>
        private string m_szPhysicalAddress = "00:00:00:00:00:00";

        /// <summary>
        /// Derived copy of the last eight characters of m_szPhysicalAddress. Only the
        /// PhysicalAddress setter writes it, so an assignment straight to m_szPhysicalAddress would
        /// leave it out of step.
        /// </summary>
        private string m_szPhysicalAddressShort;

        private string m_szNickname = string.Empty;

        /// <summary>
        /// Backing store shared by FirmwareVersion and AppVersion. Clone and the full constructor
        /// write it directly, which leaves no stale parse because a new instance has no cached
        /// version yet.
        /// </summary>
        private string m_szAppVersion = string.Empty;

        private string m_szFirmwareVersion = string.Empty;

        /// <summary>
        /// Both passwords are kept only as ciphertext; Password and WebAdminPassword decrypt on
        /// every read and encrypt on every write.
        /// </summary>
        private string m_encryptedPassword = s_encryptedEmptyString;

        private string m_webAdminEncryptedPassword = s_encryptedEmptyString;

        private string m_szDhcpNameResolution = string.Empty;

        private IPAddress m_ipStaticAddress = DefaultIpAddress;

        private IPAddress m_ipGatewayAddress = DefaultIpAddress;

        private IPAddress m_ipNetMask = DefaultNetmaks;

        /// <summary>
        /// Stays null until TranslatedHostAddress receives a parseable address; the getter shows
        /// null as an empty string.
        /// </summary>
        private IPAddress m_ipTranslatedHostAddress;

        /// <summary>
        /// EEPROM settings per interface. The key is "BoardType|InterfaceID" (e.g. "V1000|0"), and
        /// the SortedList maps register address to value, so entries come out in ascending address
        /// order. Once stored, an inner list is replaced, never edited.
        /// </summary>
        private ConcurrentDictionary<string, SortedList<ushort, ushort>> m_EEPROMValues = new ConcurrentDictionary<string, SortedList<ushort, ushort>>();

        /// <summary>
        /// A2D readings with the same key and inner shape as m_EEPROMValues. The ADValues setter
        /// builds the key from the interface's Type text, so TryGetADValue finds an entry only when
        /// that text equals the BoardType name.
        /// </summary>
        private ConcurrentDictionary<string, SortedList<ushort, ushort>> m_A2DValues = new ConcurrentDictionary<string, SortedList<ushort, ushort>>();

        /// <summary>
        /// Module lists per "BoardType|InterfaceID" key, filled by SetEvoModuleInfo and read by the
        /// EEPROMValues getter. ClearEEPROM and ClearCachedSettings leave this dictionary
        /// untouched.
        /// </summary>
        private ConcurrentDictionary<string, IEnumerable<EvoModuleInfo>> m_evoModulesInformation = new ConcurrentDictionary<string, IEnumerable<EvoModuleInfo>>();

        /// <summary>
        /// V1000 local input limits and debounce counts, keyed by the address enum. Each stored
        /// struct also carries that address in its own Address field, which the LocalA2D and
        /// LocalDebounce setters use to rebuild the key.
        /// </summary>
        private ConcurrentDictionary<V1000LocalA2DAddress, LocalA2DLimits> m_V1000LocalA2DLimits = new ConcurrentDictionary<V1000LocalA2DAddress, LocalA2DLimits>();

        private ConcurrentDictionary<V1000LocalA2DAddress, EEPROMPair> m_V1000LocalDebounce = new ConcurrentDictionary<V1000LocalA2DAddress, EEPROMPair>();

        /// <summary>
        /// Disabled flags parallel to m_EEPROMValues, with the same keys and addresses.
        /// SetEEPROMSetting and the EEPROMValues setter write both together, so the getter can
        /// attach a flag to each setting.
        /// </summary>
        private ConcurrentDictionary<string, SortedList<ushort, bool>> m_EEPROMDisabledInputs = new ConcurrentDictionary<string, SortedList<ushort, bool>>();

        /// <summary>
        /// Static defaults shared by all instances; StaticIP assigns this same object when parsing
        /// fails.
        /// </summary>
        private static IPAddress DefaultIpAddress = new IPAddress(0L);

        private static IPAddress DefaultNetmaks = IPAddress.Parse("255.255.255.0");

        /// <summary>
        /// Login names chosen by Username: the admin one in secure mode and the root one otherwise.
        /// </summary>
        private static string s_rootUserName = "root";

        internal static string s_adminUserName = "admin";

        /// <summary>
        /// Firmware at or above this value counts as Evo in IsEvo, in IsEncrypted and in the
        /// Evo-only version ranges. It is assigned in the static constructor.
        /// </summary>
        private static Version FirstEvoVersion;

        /// <summary>
        /// Capability table built once by the static constructor and not changed afterwards;
        /// IsSupported looks up each request's IdCapability here first.
        /// </summary>
        private static readonly IDictionary<Lantedor.AccessControl.Interfaces.AccessManager.Capabilities, FeatureSupport> s_features;

        /// <summary>
        /// Every setter that replaces a dictionary or inner list takes this lock, and so does XML
        /// serialization. Plain reads through TryGetValue, the array getters and Clone run without
        /// it and rely on stored inner lists never being changed after they are stored.
        /// </summary>
        private readonly object m_dictionaryUpdateLock = new object();

        /// <summary>
        /// Filled on first read by ParsedFirmwareVersion; null means the next read parses the
        /// firmware string again.
        /// </summary>
        private Version m_cachedParsedFirmwareVersion;

        private const string s_encryptedEmptyString = "kqpmc7puX/p0ISDGN+ayLQ==";

        /// <summary>
        /// Persisted under its own name and copied by Clone and the XmlData setter. It starts true
        /// for a new descriptor and for XML that lacks the element.
        /// </summary>
        public bool UnsafeProtocolToggleRequired { get; set; } = true;


        /// <summary>
        /// Only SetSecureMode sets these two. They are XmlIgnore, so after XML is loaded they come
        /// from the check that the XmlData setter runs against the current configuration, not from
        /// stored values.
        /// </summary>
        [XmlIgnore]
        public bool IsSecureModeAvailable { get; private set; } = true;


        [XmlIgnore]
        public string SecureModeNotAvailableReason { get; private set; } = string.Empty;


        /// <summary>
        /// Neither persisted nor copied, so a clone or a newly built descriptor uses 4050 until it
        /// is changed. GetAddUnitInfo and GetConnectionInfo put it into the endpoint, while the
        /// telnet path in GetCommunicationClient uses the configured telnet port instead.
        /// </summary>
        [XmlIgnore]
        public int ControlPort { get; set; } = 4050;


        public Guid Id => m_id;

        private static Version SpecialParseVersion(string inputText)
        {
            Version v;
            if (string.IsNullOrEmpty(inputText))
            {
                v = new Version(0, 0, 0, 0);
            }
            else if (!Version.TryParse(inputText, out v))
            {
                // A five-part string cannot be parsed by Version, so this one string is mapped to
                // its first four parts; any other unparsable text becomes 0.0.0.0.
                if (inputText == "2.2.7.49.1") // We were looking for anything vertx. This version is the one that first used the 4 version format.
                {
                    v = new Version(2, 2, 7, 49);
                }
                else
                {
                    v = new Version(0, 0, 0, 0);
                }
            }
            return v;
        }

        /// <summary>
        /// Reads one EEPROM value straight from serialized XML without building a descriptor. The
        /// address is formatted in decimal into the XPath predicate and compared as text with the
        /// Address node. The search spans every interface in the document, so if the same address
        /// appears under two interfaces, the one first in document order wins.
        /// </summary>
        public static bool GetEepromValueFromXmlData_(int address, string xmlData, out int value)
        {
            value = -1;
            // Only the first matching Value node counts; value stays -1 when the address is
            // absent. ValueAsInt throws on non-numeric text.
            XPathDocument doc = new XPathDocument(new StringReader(xmlData));
            var nav = doc.CreateNavigator();
            foreach (XPathNavigator matchingNode in nav.Select(string.Format("/Unit/EEPROM/Settings/EEPROMPair/Value[../Address = \"{0}\"]", address)))
            {
                value = matchingNode.ValueAsInt;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every password setter goes through here, and the result is what m_encryptedPassword and
        /// m_webAdminEncryptedPassword store.
        /// </summary>
        public static string GetEncryptedString(string plainText)
        {
            // Empty and null both map to the fixed ciphertext that the password fields start with.
            if (string.IsNullOrEmpty(plainText))
            {
                return s_encryptedEmptyString;
            }

            return AesEncryptor.Default.Encrypt(plainText);
        }

        /// <summary>
        /// Unlike GetEncryptedString, this has no empty-input shortcut: the text always goes to the
        /// decryptor, including the fixed ciphertext that unset passwords hold.
        /// </summary>
        public static string GetDecryptedString(string cipherText)
        {
            return AesEncryptor.Default.Decrypt(cipherText);
        }

        /// <summary>
        /// Returns the EEPROM address of an output's minimum-open time. Unsupported boards throw
        /// with one message; a supported board with an unknown output falls through to the other.
        /// </summary>
        public static ushort GetOutputMinOpenTimeAddressForBoard(BoardType boardType, int outputId)
        {
            // Example: V2000 with Output2 returns 70. E400 with outputId 0 returns 38, while E400
            // with 1 breaks out of the switch and throws the combined message. V1000 has no case
            // and throws from the default branch.
            switch (boardType)
            {
                case BoardType.V100:
                    switch ((V100FunctionCode)outputId)
                    {
                        case V100FunctionCode.Output1:
                            return 38;
                        case V100FunctionCode.Output2:
                            return 70;
                    }
                    break;
                case BoardType.V2000:
                    switch ((V2000FunctionCode)outputId)
                    {
                        case V2000FunctionCode.Output1:
                            return 38;
                        case V2000FunctionCode.Output2:
                            return 70;
                    }
                    break;
                case BoardType.E400:
                    if (outputId == 0)
                    {
                        return 38;
                    }
                    break;
                default:
                    throw new ArgumentException("m_eBoardTypeRelock");
            }

            throw new ArgumentException("m_eBoardTypeRelock/m_nOutputID");
        }

        /// <summary>
        /// Runs once before the type is first used. Dictionary.Add throws on a repeated key, and an
        /// exception here would surface as TypeInitializationException on every later use of the
        /// type, so each capability may be added only once.
        /// </summary>
        static Descriptor()
        {
            // Must be assigned before the feature table below, which captures it in its version
            // ranges.
            FirstEvoVersion = new Version(2, 3, 1, 0);
            Dictionary<Lantedor.AccessControl.Interfaces.AccessManager.Capabilities, FeatureSupport> features = new Dictionary<Lantedor.AccessControl.Interfaces.AccessManager.Capabilities, FeatureSupport>();

            // The localized reasons are read from TLanguage once here, so a later language change
            // does not alter them.
            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.ENABLE_BELL_ACTIVATION, new FeatureSupport.Unsupported { Reason = TLanguage.GetString((int)ResourceNumber.AccessControlDialogSettings_Notsupported__VertXNoBell__) });

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.ENABLE_IN_OUT_STATE_MONITORING, new FeatureSupport.Unsupported { Reason = TLanguage.GetString((int)ResourceNumber.AccessControlDialogSettings_Notsupported__VertXNoMonitoring) });

            // An entry with a null Reason still refuses the capability; IsSupported then returns a
            // not-supported response whose reason is null.
            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.ENABLE_FUNCTION_CODES,
                        new FeatureSupport.Unsupported { Reason = null });

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.USES_5_DIGITS,
                        new FeatureSupport.Unsupported { Reason = null });

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.USES_8_DIGITS,
                        new FeatureSupport.Unsupported { Reason = null });

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.USES_UKG_CREDENTIALS,
                        new FeatureSupport.Unsupported { Reason = null });

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.USES_MIFARE_CSN_CREDENTIALS,
                        new FeatureSupport.Unsupported { Reason = null });

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.SUPPORTS_DELAY_BEFORE_RX_ARMING,
                        new FeatureSupport.Supported());

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.SUPPORTS_ELEVATOR_CONTROL, 
                new FeatureSupport.SupportedIn
                    {
                    Ranges = new[]
                        {
                            new VersionRange {Min = new Version(0, 0, 0, 0), Max = new Version(2, 3, 1, 0), MaxIncluded = false},
                            new VersionRange {Min = new Version(3, 3, 2, 0), MinIncluded = false, Max = new Version(999, 999, 999, 999)}
                        }
                    });

            // Evo features run from FirstEvoVersion with both ends inclusive by default.
            features.Add(HIDCapabilities.EVOEncryption.IdCapability, 
                new FeatureSupport.SupportedIn
                    {
                    Ranges = new[]
                        {
                            new VersionRange {Min = FirstEvoVersion, Max = new Version(999, 999, 999, 999)},
                        }
                    });

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.SUPPORTS_EDIT_INDIVIDUAL_INPUTS,
                        new FeatureSupport.Supported());

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.SUPPORTS_EDIT_INDIVIDUAL_OUTPUTS,
                new FeatureSupport.Supported());

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.SUPPORTS_LOOP_DELAY_ON_OUTPUTS,
                       new FeatureSupport.Supported());

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.SUPPORTS_FIRST_PERSON_RULE,
                           new FeatureSupport.Unsupported()
                           );

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.SUPPORTS_SEPARATE_DOOR_HELD_OPEN_TIME,
                   new FeatureSupport.Unsupported { Reason = "Relock on close is not supported" }
                );
            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.SUPPORTS_DOOR_RELOCK_AFTER_TIME,
                           new FeatureSupport.Unsupported()
                           );

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.SUPPORTS_INPUT_SUPERVISION,
                          new FeatureSupport.Unsupported()
                          );

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.SUPPORTS_DOOR_LOCK_MONITORING,
                          new FeatureSupport.Unsupported { Reason = "Must watch the A2D values" }
                          );

            features.Add(UnitCapabilities.SimulateInitialOutputStateUpdateOnConnection.IdCapability,
                          new FeatureSupport.Unsupported());

            features.Add(UnitCapabilities.SynchronizeElevatorOnUnlockingScheduleChange.IdCapability,
                         new FeatureSupport.Supported());

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.SYNCHRONIZE_INTRUSION_DETECTION_OUTPUT_ON_OUTPUT_SCHEDULES,
                new FeatureSupport.SupportedIn
                {
                    Ranges = new[]
                        {
                            new VersionRange {Min = FirstEvoVersion, Max = new Version(999, 999, 999, 999)},
                        }
                });

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.SECURE_MODE,
                new FeatureSupport.SupportedBasedOnDescriptor
                {
                    Selector = desc =>
                    {
                        switch (desc.BoardType)
                        {
                            case BoardType.V1000:
                            case BoardType.V2000:
                                return desc.IsEvo ?
                                    desc.ParsedFirmwareVersion >= s_secureModeMinimumFirmwareVersionVertxEvo :
                                    desc.ParsedFirmwareVersion >= s_secureModeMinimumFirmwareVersionLegacy;
                            case BoardType.E400:
                                return desc.ParsedFirmwareVersion >= s_secureModeMinimumFirmwareVersionLegacy;
                            case BoardType.EH400:
                                return desc.ParsedFirmwareVersion >= s_secureModeMinimumFirmwareVersionEdgeEvo;
                            default:
                                return false;
                        }
                    }
                });

            features.Add(AccessControl.Interfaces.AccessManager.Capabilities.SUPPORTS_READER_ONLINE_NOTIFICATIONS,
                            new FeatureSupport.Unsupported()
                            );

            // Assigned only after every entry has been added.
            s_features = features;

            // Exceptions from the initialization are swallowed so the type initializer still
            // completes.
            try
            {
                // Force initialization
                _ = DebugMethodController.Instance;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// XmlSerializer uses this to create the temporary descriptor in the XmlData setter. It
        /// chains to the full constructor with an empty name, board type Undefined and no
        /// discovered IP.
        /// </summary>
        public Descriptor()
            : this("00:00:00:00:00:00")
        {
        }

        public Descriptor(string szPhysicalAddress) :
            this(szPhysicalAddress, null, string.Empty, 0, BoardType.Undefined, string.Empty)
        {
        }

        /// <summary>
        /// Goes through PhysicalAddress so that the short form is computed. The firmware is written
        /// straight to the field, leaving ParsedFirmwareVersion to parse it on first read. A null
        /// ipAddress makes GetConnectionInfo use the static address.
        /// </summary>
        public Descriptor(string szPhysicalAddress, string ipAddress, string szName, int nIdent, BoardType eBoardType, string szAppVersion)
        {
            PhysicalAddress = szPhysicalAddress;
            DiscoveredIPAddress = ipAddress;
            m_szNickname = szName;
            InternalID = nIdent;
            BoardType = eBoardType;
            m_szAppVersion = szAppVersion;
        }

        /// <summary>
        /// Serialize Descriptor to a string
        /// </summary>
        [XmlIgnore]
        public string XmlDataWithoutUpdate
        {
            // Serializing calls the getter of each persisted property, so the register tables
            // appear through the EEPROMValues, ADValues, LocalA2D and LocalDebounce array views
            // rather than as raw dictionaries.
            get
            {
                // The lock is shared with the dictionary setters, so serialization never reads a
                // half-replaced set; XmlData re-enters the same lock, which Monitor allows.
                lock (m_dictionaryUpdateLock)
                {
                    StringWriter stringWriter = new StringWriter();
                    XmlSerializer ser = new XmlSerializer(typeof(Descriptor));
                    ser.Serialize(stringWriter, this);
                    return stringWriter.ToString();
                }
            }
        }

        [XmlIgnore]
        public string XmlData
        {
            get
            {
                lock (m_dictionaryUpdateLock)
                {
                    return XmlDataWithoutUpdate;
                }
            }
            // The XML is first deserialized into a separate descriptor, whose setters
            // (EEPROMValues, ADValues and the rest) parse the tables, and only then copied field
            // by field into this one. Elements missing from the XML keep the temporary
            // descriptor's defaults and overwrite current values; for example, a missing StaticIP
            // becomes 0.0.0.0. Members not copied below, such as the root password, ControlPort,
            // the Readers, Inputs and Outputs arrays, PlatformVersion and
            // EnabledCommunicationProtocols, keep their current values.
            set
            {
                lock (m_dictionaryUpdateLock)
                {
                    // Null or empty XML leaves the descriptor unchanged.
                    if (string.IsNullOrEmpty(value))
                    {
                        return;
                    }

                    StringReader strReader = new StringReader(value);
                    XmlSerializer ser = new XmlSerializer(typeof(Descriptor));
                    // Deserialize throws InvalidOperationException on malformed XML, so only a
                    // completed parse reaches the null check.
                    Descriptor descriptor = ser.Deserialize(strReader) as Descriptor;

                    if (descriptor == null)
                    {
                        throw new NullReferenceException(string.Format("Cannot obtain a Descriptor from XML: \"{0}\"", value));
                    }

                    // FirmwareVersion and AppVersion share one field; it is set through
                    // FirmwareVersion below, so the parsed-version cache is cleared.
                    PhysicalAddress         = descriptor.m_szPhysicalAddress;
                    IsDHCP                  = descriptor.IsDHCP;
                    m_szDhcpNameResolution  = descriptor.m_szDhcpNameResolution;
                    // Addresses are rebuilt from their bytes; a null static, gateway or netmask in
                    // the source would throw here, while the translated host address is allowed to
                    // be null.
                    m_ipStaticAddress       = new IPAddress(descriptor.m_ipStaticAddress.GetAddressBytes());
                    m_ipGatewayAddress      = new IPAddress(descriptor.m_ipGatewayAddress.GetAddressBytes());
                    m_ipNetMask             = new IPAddress(descriptor.m_ipNetMask.GetAddressBytes());
                    m_ipTranslatedHostAddress = descriptor.m_ipTranslatedHostAddress != null ? new IPAddress(descriptor.m_ipTranslatedHostAddress.GetAddressBytes()) : null;
                    InternalID              = descriptor.InternalID;
                    BoardType               = descriptor.BoardType;
                    FirmwareVersion         = descriptor.m_szAppVersion;
                    m_szNickname            = descriptor.m_szNickname;
                    DiscoveryPort           = descriptor.DiscoveryPort;
                    MonitorACFailed         = descriptor.MonitorACFailed;
                    MonitorBatFailed        = descriptor.MonitorBatFailed;
                    SharedSeed              = descriptor.SharedSeed;
                    UnsafeProtocolToggleRequired = descriptor.UnsafeProtocolToggleRequired;
                    InterfaceDiscoveryRequired = descriptor.InterfaceDiscoveryRequired;
                    // Run after BoardType and m_szAppVersion are copied so the availability check
                    // sees the deserialized unit's model.
                    SetSecureMode(this, descriptor.SecureMode);
                    m_webAdminEncryptedPassword = descriptor.m_webAdminEncryptedPassword;
                    ReaderImAlive = descriptor.ReaderImAlive;
                    ReaderImAliveTimeout = descriptor.ReaderImAliveTimeout;
                    ReaderImAliveTimeoutUnit = descriptor.ReaderImAliveTimeoutUnit;
                    OpinTlsCertificate = descriptor.OpinTlsCertificate;
                    // The dictionaries are taken by reference from the temporary descriptor, which
                    // is then discarded, so no copy is needed.
                    m_EEPROMValues          = descriptor.m_EEPROMValues;
                    m_EEPROMDisabledInputs  = descriptor.m_EEPROMDisabledInputs;
                    m_evoModulesInformation = descriptor.m_evoModulesInformation;
                    m_A2DValues             = descriptor.m_A2DValues;
                    m_V1000LocalA2DLimits   = descriptor.m_V1000LocalA2DLimits;
                    m_V1000LocalDebounce    = descriptor.m_V1000LocalDebounce;
                    CertificateID           = descriptor.CertificateID;
                    SecurityProtocol        = descriptor.SecurityProtocol;
                    WebAdminPasswordStrength = descriptor.WebAdminPasswordStrength;
                }
            }
        }

        /// <summary>
        /// The fixed prefix plus MacAddressShort. When the physical address has fewer than eight
        /// characters, the short form is null, and concatenation leaves only the prefix and its
        /// trailing space.
        /// </summary>
        [XmlIgnore]
        public string UniqueID => "VertX " + MacAddressShort;

        [XmlIgnore]
        public string ExtensionName => "HID VertX";

        [XmlIgnore]
        public string Manufacturer => "HID";

        /// <summary>
        /// Persisted as "Name"; ToString shows it whenever it is non-empty.
        /// </summary>
        [XmlElement(ElementName = "Name")]
        public string Nickname
        {
            get
            {
                return m_szNickname;
            }

            set
            {
                m_szNickname = value;
            }
        }

        /// <summary>
        /// Persisted MAC address and the XML route into PhysicalAddress, so deserialization also
        /// recomputes the short form. GetDescriptorAsync writes the address read from the unit
        /// through this property.
        /// </summary>
        [XmlElement(ElementName = "SerialNumber")]
        public string SerialNumber
        {
            get
            {
                return PhysicalAddress;
            }

            set
            {
                PhysicalAddress = value;
            }
        }

        /// <summary>
        /// Read-only and therefore not persisted. IsEvo, IsEncrypted, SetSecureMode, the
        /// SECURE_MODE selector and the version ranges in IsSupported all read it.
        /// </summary>
        public Version ParsedFirmwareVersion
        {
            get
            {
                if (m_cachedParsedFirmwareVersion != null)
                {
                    return m_cachedParsedFirmwareVersion;
                }

                // The parse is cached until FirmwareVersion is set again; writes through
                // AppVersion bypass the reset.
                m_cachedParsedFirmwareVersion = SpecialParseVersion(FirmwareVersion);
                return m_cachedParsedFirmwareVersion;
            }
        }

        /// <summary>
        /// Not persisted itself; AppVersion carries the same field into XML. Use this setter
        /// whenever the cached parse must follow the new value.
        /// </summary>
        [XmlIgnore]
        public string FirmwareVersion
        {
            get
            {
                return m_szAppVersion;
            }
            set
            {
                m_cachedParsedFirmwareVersion = null;
                m_szAppVersion = value;
            }
        }

        /// <summary>
        /// SecurityProtocol and PlatformVersion are persisted under their property names. Clone and
        /// the XmlData setter copy SecurityProtocol but not PlatformVersion.
        /// </summary>
        public SecurityProtocol SecurityProtocol { get; set; }
        public string PlatformVersion { get; set; }

        [XmlIgnore]
        public bool SupportInvOutput
        {
            get
            {
                return false;
            }
        }

        [XmlIgnore]
        public bool SupportInputEdition
        {
            get
            {
                return false;
            }
        }

        [XmlIgnore]
        public ESupervisedInput SupportSupervisedInput
        {
            get
            {
                return ESupervisedInput.MustBeSupervised;
            }
        }

        /// <summary>
        /// Persisted and copied by Clone and by the XmlData setter, although CanSetDiscoveryPort is
        /// always false.
        /// </summary>
        [XmlElement(ElementName = "DiscoveryPort")]
        public int DiscoveryPort { get; set; }

        [XmlElement(ElementName = "MixedMode")]
        public bool MixedMode
        {
            get { return true; }
        }
        
        [XmlIgnore]
        public byte ExtensionType
        {
            get
            {
                return (byte)EExtensionType.eDeviceExtension;
            }
        }

        public bool CanSetDiscoveryPort
        {
            get { return false; }
        }

        public bool CanAutoEnroll
        {
            get { return false; }
        }

        /// <summary>
        /// The BoardType enum value cast to a byte.
        /// </summary>
        public byte ExtensionSubType
        {
            get
            {
                return (byte)BoardType;
            }
        }

        /// <summary>
        /// Each read produces a new random value, so this is not stored state: GetAddUnitInfo reads
        /// it once per call, and SharedSeed is the persisted seed. Example: 17 bytes of 0xFF form
        /// the BigInteger -1, which is negated and returned as "1".
        /// </summary>
        public string Seed
        {
            get
            {
                using (var randomGenerator = new RNGCryptoServiceProvider())
                {
                    // 17 random bytes give a signed BigInteger; negating negative values keeps the
                    // decimal string non-negative and within 136 bits.
                    byte[] randomBytes = new byte[17];
                    randomGenerator.GetBytes(randomBytes);
                    var seedValue = new BigInteger(randomBytes);
                    if (seedValue < 0)
                    {
                        seedValue = -seedValue;
                    }

                    return seedValue.ToString();
                }
            }
        }

        /// <summary>
        /// Raw object view of the static address; the persisted form is StaticIP. GetConnectionInfo
        /// uses it when no address was discovered.
        /// </summary>
        [XmlIgnore]
        public IPAddress StaticIPAddress
        {
            get
            {
                return m_ipStaticAddress;
            }
            set
            {
                m_ipStaticAddress = value;
            }
        }

        [XmlElement("StaticIP")]
        [StringAuditAttribute("B3B2062D-B0E8-46E4-B3AE-D2FE6B76DBB9", (int)ResourceNumber.AccessControlDialogSettings_StaticIPAddress)]
        public string StaticIP
        {
            get
            {
                IPAddress staticAddress = StaticIPAddress;
                return staticAddress != null ? staticAddress.ToString() : string.Empty;
            }
            set
            {
                if (!IPAddress.TryParse(value, out m_ipStaticAddress))
                {
                    m_ipStaticAddress = DefaultIpAddress;
                }
            }
        }

        /// <summary>
        /// Set only by the full constructor and never persisted or cloned. A clone, or a descriptor
        /// created by XmlSerializer, therefore holds null here, and GetConnectionInfo takes the
        /// static-address path for it.
        /// </summary>
        [XmlIgnore]
        public string DiscoveredIPAddress { get; private set; }

        [XmlIgnore]
        public IPAddress GatewayIP
        {
            get
            {
                return m_ipGatewayAddress;
            }
            set
            {
                m_ipGatewayAddress = value;
            }
        }

        /// <summary>
        /// GetConnectionInfo passes this text form, so an unset translated address travels as an
        /// empty string.
        /// </summary>
        [XmlElement("TranslatedHostAddress")]
        [StringAuditAttribute("CF06EFEB-22FA-41D5-AFC5-CD9E6CCBD919", (int)ResourceNumber.AccessControlDialogSettings_TranslatedHostAddress)]
        public string TranslatedHostAddress
        {
            get
            {
                return m_ipTranslatedHostAddress != null ? m_ipTranslatedHostAddress.ToString() : string.Empty;
            }
            set
            {
                // A value that fails to parse leaves the field null, which the getter shows as an
                // empty string.
                IPAddress.TryParse(value, out m_ipTranslatedHostAddress);
            }
        }

        [XmlElement(ElementName = "Gateway")]
        [StringAuditAttribute("D998C38A-1F26-4EBD-B46C-11E7A807A839", (int)ResourceNumber.AccessControlDialogSettings_Gateway)]
        public string GatewayAddress
        {
            get
            {
                Guard.NotNull(m_ipGatewayAddress, "m_ipGatewayAddress");
                return m_ipGatewayAddress.ToString();
            }
            set
            {
                // A value that fails to parse leaves the gateway null, and the getter then fails
                // its guard.
                IPAddress.TryParse(value, out m_ipGatewayAddress);
            }
        }

        [XmlIgnore]
        public IPAddress NetMaskIP
        {
            get
            {
                return m_ipNetMask;
            }
            set
            {
                m_ipNetMask = value;
            }
        }

        [XmlElement(ElementName = "NetMask")]
        [StringAuditAttribute("1D2450B5-D4EB-4CBA-B83C-E3906E7D98E6", (int)ResourceNumber.AccessControlDialogSettings_SubnetMask)]
        public string NetMask
        {
            get
            {
                return NetMaskIP.ToString();
            }
            set
            {
                IPAddress netMask;
                // An unparsable mask is ignored and the previous mask is kept.
                if (IPAddress.TryParse(value, out netMask))
                {
                    NetMaskIP = netMask;
                }
            }
        }

        private static string GetShortPhysicalAddressFromPhysicalAddress(string physicalAddress)
        {
            // Keeps the last 8 characters, e.g. "00:06:8E:01:02:03" gives "01:02:03"; shorter or
            // null input leaves the short form null.
            if (physicalAddress != null && physicalAddress.Length >= 8)
            {
                return physicalAddress.Substring(physicalAddress.Length - 8);
            }

            return null;
        }

        /// <summary>
        /// Every write recomputes MacAddressShort, so the two always describe the same address.
        /// SerialNumber and all constructors write through here.
        /// </summary>
        [XmlIgnore]
        public string PhysicalAddress
        {
            get
            {
                return m_szPhysicalAddress;
            }
            set
            {
                m_szPhysicalAddress = value;
                m_szPhysicalAddressShort = GetShortPhysicalAddressFromPhysicalAddress(value);
            }
        }

        [XmlIgnore]
        public string MacAddressShort
        {
            get
            {
                return m_szPhysicalAddressShort;
            }
        }

        /// <summary>
        /// Persisted flag. Clone and the XmlData setter copy it together with the DHCP
        /// name-resolution text.
        /// </summary>
        [XmlElement(ElementName = "IsDHCP")]
        [BooleanAuditAttribute("49FA50B0-2FEC-436E-AE85-CF4FF9AB052F", (int)ResourceNumber.AccessControlDialogNetworking_Dynamic__Proposeaddress__DHCP_, (int)ResourceNumber.AccessControlDialogSettings_Disable, (int)ResourceNumber.AccessControlDialogSettings_Enable)]
        public bool IsDHCP { get; set; }

        [XmlElement(ElementName = "DHCPNameResolution")]
        [StringAuditAttribute("061BF83E-9055-44DC-AD40-173724C6933B", (int)ResourceNumber.DuplicateMac_DescriptorStringPrefix_NameResolutionMode)]
        public string DHCPNameResolution
        {
            get
            {
                return m_szDhcpNameResolution;
            }
            set
            {
                m_szDhcpNameResolution = value;
            }
        }

        public System.Drawing.Image Image => null;

        public System.Drawing.Color TransparentImageColor => System.Drawing.Color.White;

        /// <summary>
        /// None of the three arrays is persisted. Clone deep-copies each element through its
        /// concrete Clone, while the XmlData setter leaves the current arrays in place.
        /// </summary>
        [XmlIgnore]
        public IReader[] Readers { get; set; }

        [XmlIgnore]
        public IOutput[] Outputs { get; set; }

        [XmlIgnore]
        public IInput[] Inputs { get; set; }

        [XmlIgnore]
        public bool SupportIOLinking => true;

        [XmlIgnore]
        public bool SupportUnlockDetection => false;

        /// <summary>
        /// Returns a new empty list on each call, so a caller's changes do not reach later calls.
        /// </summary>
        public List<CoverageType> OfflineScheduleTypes
        {
            get
            {
                return new List<CoverageType>();
            }
        }

        /// <summary>
        /// Built fresh on each call and named by GetType().FullName, so a derived type would pass
        /// its own name.
        /// </summary>
        public IExtensionConfig DefaultConfig
        {
            get
            {
                return new VertXExtensionConfig(GetType().FullName);
            }
        }

        [XmlElement(ElementName = "MonitorACFailed")]
        [BooleanAuditAttribute("59AFD6F9-A196-4669-BE37-136DBFF1D010", (int)ResourceNumber.VertXV1000_C1_EventsMonitorACFailed, (int)ResourceNumber.AccessControlDialogSettings_Disable, (int)ResourceNumber.AccessControlDialogSettings_Enable)]
        public bool MonitorACFailed { get; set; }

        [XmlElement(ElementName = "MonitorBatFailed")]
        [BooleanAuditAttribute("1B0844D4-18C1-48C0-A74A-D57489B5A87F", (int)ResourceNumber.VertXV1000_C1_EventsMonitorBatFailed, (int)ResourceNumber.AccessControlDialogSettings_Disable, (int)ResourceNumber.AccessControlDialogSettings_Enable)]
        public bool MonitorBatFailed { get; set; }

        /// <summary>
        /// The three reader keep-alive settings are persisted and copied by Clone and by the
        /// XmlData setter, with no validation here. The timeout is read together with
        /// ReaderImAliveTimeoutUnit.
        /// </summary>
        [XmlElement("ReaderImAlive")]
        public bool ReaderImAlive { get; set; }

        [XmlElement("ReaderImAliveTimeout")]
        public int ReaderImAliveTimeout { get; set; }

        [XmlElement("ReaderImAliveTimeoutUnit")]
        public IntervalUnit ReaderImAliveTimeoutUnit { get; set; }

        /// <summary>
        /// Persisted as text and copied by Clone and by the XmlData setter; this class neither
        /// parses nor checks it.
        /// </summary>
        [XmlElement(ElementName = "OpinTlsCertificate")]
        public string OpinTlsCertificate { get; set; }

        [XmlIgnore]
        public bool IsEncrypted
        {
            // Requires both Evo firmware and encryption enabled in configuration; the setter
            // ignores any value.
            get => ParsedFirmwareVersion >= FirstEvoVersion && VertXConfiguration.Config.UseEncryption;
            // ReSharper disable once ValueParameterNotUsed
            set{}
        }

        /// <summary>
        /// Always null, and assignments are discarded, so no key can be attached to this
        /// descriptor.
        /// </summary>
        [XmlIgnore]
        public EncryptionKey CryptoKey
        {
            get => null;
            // ReSharper disable once ValueParameterNotUsed
            set { }
        }

        /// <summary>
        /// Each factory returns a new, unconfigured instance of the concrete type that Clone casts
        /// to and that BuildDeviceFromXml also creates.
        /// </summary>
        public IReader CreateEmptyReader()
        {
            return new ReaderDescriptor();
        }
        public IInput CreateEmptyInput()
        {
            return new InputDescriptor();
        }
        public IOutput CreateEmptyOutput()
        {
            return new OutputDescriptor();
        }

        /// <summary>
        /// The integer is cast to the enum without a range check, and any value not named in a case
        /// returns an empty string. Some codes share texts: MESSAGE_TOO_LONG gets the generic
        /// unknown-reason text, and both credential errors use global credential messages.
        /// </summary>
        public string GetDeviceSpecificErrorCode(int nErrorCode)
        {
            string szErrorCode = string.Empty;

            switch ((VertXManualEnrollmentErrors)nErrorCode)
            {
                case VertXManualEnrollmentErrors.BAD_PASSWORD:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_BAD_PASSWORD);
                    break;
                case VertXManualEnrollmentErrors.BAD_EA_1:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_BAD_EA_1);
                    break;
                case VertXManualEnrollmentErrors.BAD_EA_2:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_BAD_EA_2);
                    break;
                case VertXManualEnrollmentErrors.BAD_EA_3:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_BAD_EA_3);
                    break;
                case VertXManualEnrollmentErrors.BAD_EA_4:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_BAD_EA_4);
                    break;
                case VertXManualEnrollmentErrors.NAME_RESOLUTION_FAILED:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_NameResolutionFailed);
                    break;
                case VertXManualEnrollmentErrors.SOCKET_CONNECT_ERROR:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_SocketConnectError);
                    break;
                case VertXManualEnrollmentErrors.SOCKET_SEND_ERROR:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_SocketSendError);
                    break;
                case VertXManualEnrollmentErrors.SOCKET_RECV_ERROR:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_SocketRecvError);
                    break;
                case VertXManualEnrollmentErrors.SOCKET_RECV_TIMEOUT:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_SocketRecvTimeout);
                    break;
                case VertXManualEnrollmentErrors.MESSAGE_TOO_LONG:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_UnknownReason);
                    break;
                case VertXManualEnrollmentErrors.ACK_NOT_RECVD:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_MSG_ACK_NOT_RECVD);
                    break;
                case VertXManualEnrollmentErrors.ACK_INIT_TCPIP:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_MSG_ACK_INIT_TCPIP);
                    break;
                case VertXManualEnrollmentErrors.UNIT_NOT_FOUND:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_UnitNotFound);
                    break;
                case VertXManualEnrollmentErrors.EVO_INVALID_USERNAME_OR_PASSWORD:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.VertX_Global_PasswordMissmatch);
                    break;
                case VertXManualEnrollmentErrors.ACK_SAVE_NETWORK:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_MSG_ACK_SAVE_NETWORK);
                    break;
                case VertXManualEnrollmentErrors.TIMEOUT_ACKNACK:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_MSG_TIMEOUT_ACKNACK);
                    break;
                case VertXManualEnrollmentErrors.TIMEOUT_RECPT:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_MSG_TIMEOUT_RECPT);
                    break;
                case VertXManualEnrollmentErrors.INVALID_MAC_ADDRESS:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_INVALID_MAC_ADDRESS);
                    break;
                case VertXManualEnrollmentErrors.STATIC_IP_NOT_SET:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_STATIC_IP_NOT_SET);
                    break;
                case VertXManualEnrollmentErrors.INVALID_LOCAL_MAC:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_INVALID_LOCAL_MAC);
                    break;
                case VertXManualEnrollmentErrors.SECURE_MODE_NOT_ENABLE_ON_UNIT:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_SECURE_MODE_NOT_ENABLE_ON_UNIT);
                    break;
                case VertXManualEnrollmentErrors.NOT_SUPPORTED_UNIT:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_NOT_SUPPORTED_UNIT);
                    break;
                case VertXManualEnrollmentErrors.NOT_LINUX:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.ManualEnrollment_NOT_LINUX);
                    break;
                case VertXManualEnrollmentErrors.LINUX_INCORRECT_USERNAME_OR_PASSWORD:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.VertX_Global_InvalidCredential);
                    break;
                case VertXManualEnrollmentErrors.AIRLOCK_KIT_VERSION_MISMATCH:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.VertX_AirlockMismatchMessage);
                    break;
                case VertXManualEnrollmentErrors.HID_CERTIFICATE_LIMITATION:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.VertX_Opin_HidCertificateLimitation);
                    break;
                case VertXManualEnrollmentErrors.COMMUNICATION_ERROR:
                    szErrorCode = TLanguage.GetString((int)ResourceNumber.SYNERGIS_CommunicationFailure);
                    break;
                default:
                    break;
            }

            return szErrorCode;
        }

        /// <summary>
        /// The two conditions exclude each other, so at most one warning is produced. Examples:
        /// Hard with strict false gives the first warning, and Hard with strict true and timeout 5
        /// gives the second. Hard with strict true and timeout 0, and every non-Hard mode, are
        /// valid with no messages.
        /// </summary>
        public Tuple<bool, IEnumerable<string>> ValidateAntipassbackConfiguration(AntipassbackMode antipassbackMode, bool strict, int timeout)
        {
            var warningMessages = new List<string>();
            bool isValid = true;

            if (antipassbackMode == AntipassbackMode.Hard && !strict)
            {
                isValid = false;
                warningMessages.Add(TLanguage.GetString((int)ResourceNumber.DoorExtension_DoorAntipassback_HardWarning0));
            }

            if (antipassbackMode == AntipassbackMode.Hard && strict && timeout > 0)
            {
                isValid = false;
                warningMessages.Add(TLanguage.GetString((int)ResourceNumber.DoorExtension_DoorAntipassback_HardWarning1));
            }

            return new Tuple<bool, IEnumerable<string>>(isValid, warningMessages);
        }

        [XmlIgnore]
        public bool SupportsElevatorControl => true;

        /// <summary>
        /// Decided by board type alone, ignoring firmware: SAS for V1000 and V2000, and hard
        /// antipassback for those two plus EH400.
        /// </summary>
        [XmlIgnore]
        public bool SupportSas => BoardType == BoardType.V1000 || BoardType == BoardType.V2000;

        [XmlIgnore]
        public bool SupportsHardAntipassback => BoardType == BoardType.V1000 || BoardType == BoardType.V2000 || BoardType == BoardType.EH400;

        // Types for UI

        [XmlIgnore]
        public Type TypeDiscovery
        {
            // The UI hooks return fixed types. TypeConfigUI builds a new one-element collection on
            // each call, and no offline unlock schedule UI is offered.
            get
            {
                return typeof(VertXDiscovery);
            }
        }

        [XmlIgnore]
        public Type TypeManualEnrollmentUI
        {
            get
            {
                return typeof(VertXManualEnrollment);
            }
        }

        [XmlIgnore]
        public Collection<Type> TypeConfigUI
        {
            get
            {
                return new Collection<Type>
                {
                    typeof (VertXUiContainerConnectivitySettings)
                };
            }
        }

        [XmlIgnore]
        public Type TypeOfflineUnlockScheduleUI
        {
            get { return null; }
        }

        public object Clone()
        {
            // The constructor already sets the MAC, and the initializer then copies the rest,
            // assigning private fields directly because it runs inside the class. Not carried
            // over: Id (each instance makes its own), ControlPort (back to 4050),
            // DiscoveredIPAddress (null), PlatformVersion and EnabledCommunicationProtocols.
            var clone = new Descriptor(m_szPhysicalAddress)
            {
                PhysicalAddress              = m_szPhysicalAddress,
                m_szNickname                 = m_szNickname,
                InternalID                   = InternalID,
                BoardType                    = BoardType,
                m_szAppVersion               = m_szAppVersion,
                m_szFirmwareVersion          = m_szFirmwareVersion,
                m_encryptedPassword          = m_encryptedPassword,
                m_webAdminEncryptedPassword  = m_webAdminEncryptedPassword,
                SharedSeed                   = SharedSeed,
                UnsafeProtocolToggleRequired = UnsafeProtocolToggleRequired,
                InterfaceDiscoveryRequired   = InterfaceDiscoveryRequired,
                ReaderImAlive                = ReaderImAlive,
                ReaderImAliveTimeout         = ReaderImAliveTimeout,
                ReaderImAliveTimeoutUnit     = ReaderImAliveTimeoutUnit,
                OpinTlsCertificate           = OpinTlsCertificate
            };
            // Called after the initializer so that BoardType and the firmware version are already
            // copied; the availability check depends on both.
            SetSecureMode(clone, SecureMode);
            clone.DiscoveryPort              = DiscoveryPort;
            clone.IsDHCP                     = IsDHCP;
            clone.m_szDhcpNameResolution     = m_szDhcpNameResolution;
            // IPAddress references are shared, not copied, unlike the XmlData setter which
            // rebuilds them from bytes.
            clone.m_ipStaticAddress          = m_ipStaticAddress;
            clone.m_ipGatewayAddress         = m_ipGatewayAddress;
            clone.m_ipNetMask                = m_ipNetMask;
            clone.m_ipTranslatedHostAddress  = m_ipTranslatedHostAddress;
            clone.MonitorACFailed            = MonitorACFailed;
            clone.MonitorBatFailed           = MonitorBatFailed;
            clone.CertificateID              = CertificateID;
            clone.SecurityProtocol           = SecurityProtocol;
            clone.WebAdminPasswordStrength   = WebAdminPasswordStrength;

            // A null array stays null in the clone; a non-null array is rebuilt with one Clone
            // call per element.
            if (Readers != null)
            {
                clone.Readers = new IReader[Readers.Length];
                for (int i = 0; i < Readers.Length; ++i)
                {
                    // Assumes every element is the concrete descriptor type; any other IReader
                    // implementation throws InvalidCastException.
                    clone.Readers[i] = ((ReaderDescriptor)Readers[i]).Clone() as IReader;
                }
            }

            if (Outputs != null)
            {
                clone.Outputs = new IOutput[Outputs.Length];
                for (int i = 0; i < Outputs.Length; ++i)
                {
                    clone.Outputs[i] = ((OutputDescriptor)Outputs[i]).Clone() as IOutput;
                }
            }

            if (Inputs != null)
            {
                clone.Inputs = new IInput[Inputs.Length];
                for (int i = 0; i < Inputs.Length; ++i)
                {
                    clone.Inputs[i] = ((InputDescriptor)Inputs[i]).Clone() as IInput;
                }
            }

            // Update EEPROM settings.
            foreach (var elem in m_EEPROMValues)
            {
                // Clone takes no lock. Enumerating a ConcurrentDictionary does not throw on
                // concurrent writes, and because stored inner lists are never edited after they
                // are stored, each list read here stays the same while it is copied.
                SortedList<ushort, ushort> originalList = elem.Value;
                // EEPROM and A2D inner lists are copied entry by entry so later edits on either
                // descriptor do not affect the other.
                SortedList<ushort, ushort> copyList = new SortedList<ushort, ushort>(originalList.Count);
                foreach (var pair in originalList)
                {
                    copyList.Add(pair.Key, pair.Value);
                }

                string elemKey = elem.Key.Clone() as string;
                clone.m_EEPROMValues[elemKey] = copyList;
            }

            // The disabled flags are copied the same way, which keeps them aligned with the copied
            // EEPROM values.
            foreach (var elem in m_EEPROMDisabledInputs)
            {
                SortedList<ushort, bool> originalList = elem.Value;
                SortedList<ushort, bool> copyList = new SortedList<ushort, bool>(originalList.Count);
                foreach (var pair in originalList)
                {
                    copyList.Add(pair.Key, pair.Value);
                }
                clone.m_EEPROMDisabledInputs[elem.Key] = copyList;
            }

            foreach (var elem in m_evoModulesInformation)
            {
                // Module sequences are shared by reference with the original.
                clone.m_evoModulesInformation[elem.Key] = elem.Value;
            }

            // Update LocalA2D
            foreach (KeyValuePair<V1000LocalA2DAddress, LocalA2DLimits> elem in m_V1000LocalA2DLimits)
            {
                // These values are structs, so assigning them copies each one.
                clone.m_V1000LocalA2DLimits[elem.Key] = elem.Value;
            }

            // Update LocalDebounce
            foreach (KeyValuePair<V1000LocalA2DAddress, EEPROMPair> elem in m_V1000LocalDebounce)
            {
                clone.m_V1000LocalDebounce[elem.Key] = elem.Value;
            }

            // Update A2D
            foreach (var elem in m_A2DValues)
            {
                SortedList<ushort, ushort> originalList = elem.Value;
                SortedList<ushort, ushort> copyList = new SortedList<ushort, ushort>(originalList.Count);
                foreach (var pair in originalList)
                {
                    copyList.Add(pair.Key, pair.Value);
                }

                clone.m_A2DValues[elem.Key] = copyList;
            }

            return clone;
        }

        private void SetSecureMode(Descriptor descriptor, bool secureMode)
        {
            var secureModeVersion = GetMinimumSecureModeVersion(descriptor);

            var secureModeIsEnabledOnConfig = VertXConfiguration.Config.UseSecureVertx;
            var unitSupportsSecureMode = descriptor.ParsedFirmwareVersion >= secureModeVersion;
            var secureModeAvailable = secureModeIsEnabledOnConfig && unitSupportsSecureMode;
            descriptor.IsSecureModeAvailable = secureModeAvailable;
            if (secureModeAvailable)
            {
                descriptor.SecureModeNotAvailableReason = string.Empty;
            }
            else
            {
                if (!secureModeIsEnabledOnConfig)
                {
                    descriptor.SecureModeNotAvailableReason = TLanguage.GetString((int) ResourceNumber.VertX_String_SecureModeIsNotEnabledInSystemConfiguration);
                }

                // The firmware reason is set only when no reason was set earlier, so a
                // configuration reason takes priority when both apply.
                if (!unitSupportsSecureMode && string.IsNullOrEmpty(descriptor.SecureModeNotAvailableReason))
                {
                    descriptor.SecureModeNotAvailableReason = string.Format(TLanguage.GetString((int)ResourceNumber.VertX_String_SecureModeMinimumVersion), secureModeVersion);
                }
            }

            // The requested flag is stored even when secure mode is unavailable;
            // IsSecureModeAvailable and the reason record that separately.
            descriptor.SecureMode = secureMode;
        }

        /// <summary>
        /// Examples: an Evo EH400 returns the Edge minimum, and an Evo E400, V1000 or V2000 returns
        /// s_secureModeMinimumFirmwareVersionVertxEvo.
        /// </summary>
        private Version GetMinimumSecureModeVersion(Descriptor descriptor)
        {
            // Non-Evo units of every board type share the legacy minimum.
            if (!descriptor.IsEvo)
            {
                return s_secureModeMinimumFirmwareVersionLegacy;
            }

            // This reads this instance's BoardType, not the argument's; Clone and the XmlData
            // setter set BoardType on the target first, so both agree there.
            if (BoardType == BoardType.EH400)
            {
                return s_secureModeMinimumFirmwareVersionEdgeEvo;
            }
            
            return s_secureModeMinimumFirmwareVersionVertxEvo;
        }

        /// <summary>
        /// Example: typeof(object) is assignable from all three types, so it yields a
        /// ReaderDescriptor because that check runs first. The XML is applied only when xml is
        /// non-null and the new device implements IDeviceSpecificXMLFormatter; otherwise the device
        /// is returned empty.
        /// </summary>
        public IDevice BuildDeviceFromXml(string xml, Type deviceType)
        {
            IDevice device = null;

            // Matched by assignability, so a deviceType that is an interface or base type gets the
            // first concrete type that fits; unknown types return null.
            if (deviceType.IsAssignableFrom(typeof(ReaderDescriptor)))
            {
                device = new ReaderDescriptor();
            }
            else if (deviceType.IsAssignableFrom(typeof(OutputDescriptor)))
            {
                device = new OutputDescriptor();
            }
            else if (deviceType.IsAssignableFrom(typeof(InputDescriptor)))
            {
                device = new InputDescriptor();
            }

            var formatter = device as IDeviceSpecificXMLFormatter;

            if (formatter != null && xml != null)
            {
                formatter.XmlData = xml;
            }

            return device;
        }

        /// <summary>
        /// The mode decides which password is checked: the web-admin password in secure mode and
        /// the root password otherwise, each decrypted on read. In secure mode the root password is
        /// never examined.
        /// </summary>
        public Tuple<bool, string> ArePasswordRequirementsMet()
        {
            // Password
            var password = SecureMode ? WebAdminPassword : Password;

            if (string.IsNullOrEmpty(password))
            {
                return new Tuple<bool, string>(false, TLanguage.GetString((int)ResourceNumber.DoorExtension_UnitSettingsReport_PasswordNotConfigured));
            }

            var passwordLength = password.Length;
            const int minimumPasswordLength = 6;
            if (SecureMode)
            {
                if (passwordLength < minimumPasswordLength)
                {
                    var prefix = TLanguage.GetString((int)ResourceNumber.DoorExtension_UnitSettingsReport_InvalidPasswordFormat_Implication);
                    var suffix = string.Format(TLanguage.GetString((int) ResourceNumber.VertX_String_PasswordRequirement_MinimumLength), minimumPasswordLength);
                    return new Tuple<bool, string>(false, $"{prefix} {suffix}");
                }
            }

            const int maximumPasswordLength = 10;
            // Example: a 12-character password fails here in either mode; 5 characters pass only
            // outside secure mode.
            if (passwordLength > maximumPasswordLength)
            {
                string postFix = string.Format(TLanguage.GetString((int)ResourceNumber.DoorExtension_PasswordCheck_TooManyCharacters), maximumPasswordLength);
                return new Tuple<bool, string>(false, string.Format("{0} {1}", TLanguage.GetString((int)ResourceNumber.DoorExtension_UnitSettingsReport_InvalidPasswordFormat_Implication), postFix));
            }

            return new Tuple<bool, string>(true, string.Empty);
        }

        /// <summary>
        /// Name choice in order: a non-empty nickname; otherwise the extension name, "#" and the
        /// address; and, when the address is empty or all zeros, the extension name alone. The
        /// pattern is not anchored, so any address containing that all-zero run also counts.
        /// </summary>
        public override string ToString()
        {
            string szNickname = m_szNickname;
            string szPhysicalAddress = m_szPhysicalAddress;
            string szExtensionName = ExtensionName;

            if (szNickname.Length > 0)
            {
                return szNickname;
            }

            // Matches an all-zero MAC with or without colons; such addresses are left out of the
            // display name.
            const string invalidMacAddress        = "(0{2}:?){5}0{2}";

            if (szPhysicalAddress.Length > 0 && !Regex.IsMatch(szPhysicalAddress, invalidMacAddress))
            {
                return szExtensionName + "#" + szPhysicalAddress;
            }

            return szExtensionName;
        }

        [XmlElement(ElementName = "InternalID")]
        public int InternalID { get; set; }

        /// <summary>
        /// Persisted as the enum member name. The "BoardType|InterfaceID" keys and
        /// GetOutputMinOpenTimeAddressForBoard both depend on it.
        /// </summary>
        [XmlElement("BoardType")]
        public BoardType BoardType { get; set; }

        /// <summary>
        /// The label depends on both board and firmware. V1000 and V2000 get a "V2-" prefix once
        /// the firmware is Evo, so Model changes after a firmware update. V100, V200 and V300 use
        /// the enum name, and Undefined or any other board gives "?".
        /// </summary>
        public string BoardTypeToString()
        {
            switch (BoardType)
            {
                case BoardType.E400:
                    return "E400";
                case BoardType.EH400:
                    return "EH400";
                case BoardType.V1000:
                    return IsEvo ? "V2-V1000" : "V1000";
                case BoardType.V2000:
                    return IsEvo ? "V2-V2000" : "V2000";
                case BoardType.V100:
                case BoardType.V200:
                case BoardType.V300:
                    return BoardType.ToString();
                default:
                    return "?";
            }
        }

        [XmlIgnore]
        public string Model
        {
            get
            {
                return BoardTypeToString();
            }
        }

        /// <summary>
        /// The persisted firmware string. XmlSerializer fills it on the temporary descriptor in the
        /// XmlData setter, and the copy into this instance then goes through FirmwareVersion, which
        /// resets the cached parse.
        /// </summary>
        [XmlElement(ElementName = "AppVersion")]
        public string AppVersion
        {
            get
            {
                return m_szAppVersion;
            }

            set
            {
                m_szAppVersion = value;
            }
        }

        /// <summary>
        /// Well formed MAC address during enrollment...
        /// </summary>
        public bool IsMacAddressValid
        {
            // Examples: "00-06-8E-01-02-03" has 17 characters but fails on the dashes,
            // "00068E010203" fails the length check, and lowercase hex digits are accepted.
            get
            {
                string szMacAddress = PhysicalAddress;

                // Requires the colon form of exactly 17 characters and excludes the all-zero
                // address.
                return szMacAddress != null &&
                       szMacAddress.Length == 17 &&
                       Regex.IsMatch(szMacAddress, "([0-9a-fA-F]{2}:){5}[0-9a-fA-F]{2}") &&
                       !szMacAddress.Equals("00:00:00:00:00:00");
            }
        }

        /// <summary>
        /// The setter discards its value. The name always follows SecureMode, so switching modes
        /// changes the login that GetConnectionInfo uses when no credentials are supplied.
        /// </summary>
        [XmlIgnore]
        public string Username
        {
            get
            {
                // The login user follows the mode: admin in secure mode, root otherwise.
                return SecureMode ? s_adminUserName : s_rootUserName;
            }
            set
            {
                /* Not applicable */
            }
        }

        /// <summary>
        /// Neither persisted nor copied by the XmlData setter; Clone copies the ciphertext. Every
        /// read decrypts again.
        /// </summary>
        [XmlIgnore]
        public string Password
        {
            get
            {
                return GetDecryptedString(m_encryptedPassword);
            }
            set
            {
                m_encryptedPassword = GetEncryptedString(value);
            }
        }

        /// <summary>
        /// Decrypted view of the persisted WAPsw ciphertext.
        /// </summary>
        [XmlIgnore]
        public string WebAdminPassword
        {
            get
            {
                return GetDecryptedString(m_webAdminEncryptedPassword);
            }
            set
            {
                m_webAdminEncryptedPassword = GetEncryptedString(value);
            }
        }

        /// <summary>
        /// Carries the web-admin ciphertext to and from XML unchanged. The setter does no
        /// encryption, and WebAdminPassword decrypts whatever is stored, so only text produced by
        /// GetEncryptedString belongs here.
        /// </summary>
        [XmlElement(ElementName = "WAPsw")]
        public string WebAdmiEncryptedPassword
        {
            get
            {
                return m_webAdminEncryptedPassword;
            }
            set
            {
                m_webAdminEncryptedPassword = value;
            }
        }

        /// <summary>
        /// Persisted and copied along with the password, but nothing in this class recomputes it
        /// when WebAdminPassword changes.
        /// </summary>
        public PasswordStrength WebAdminPasswordStrength { get;  set; }

        /// <summary>
        /// Persisted seed passed to every connection info that GetConnectionInfo builds; unlike
        /// Seed, it keeps its value between reads.
        /// </summary>
        [XmlElement(ElementName = "SharedSeed")]
        public string SharedSeed { get; set; }

        /// <summary>
        /// Assigning this directly does not refresh IsSecureModeAvailable or its reason. Only
        /// SetSecureMode does that, and it runs from Clone and from the XmlData setter.
        /// </summary>
        public bool SecureMode { get; set; }

        /// <summary>
        /// Persisted and copied by Clone and by the XmlData setter. EnabledCommunicationProtocols,
        /// below it, is persisted but copied by neither.
        /// </summary>
        public bool InterfaceDiscoveryRequired { get; set; }

        public CommunicationProtocols EnabledCommunicationProtocols { get; set; }

        #region EEPROM/AD values
        //-----------------------------------------------------------------------------
        //  EEPROM/AD ARRAYS
        //-----------------------------------------------------------------------------

        [XmlElement(ElementName = "ADValue")]
        public ADValueInterface[] ADValues
        {
            // Worked example: key "V1000|0" holding {5: 120, 9: 300} becomes Type "V1000",
            // InterfaceID "0" and ADValues [(5,120), (9,300)]. Values come in ascending address
            // order, and interfaces in the dictionary's enumeration order.
            get
            {
                // Each array slot is a struct, so its fields can be assigned in place without
                // allocating it first.
                var adValues = new ADValueInterface[m_A2DValues.Count];
                var i = 0;
                foreach (KeyValuePair<string, SortedList<ushort, ushort>> eepromInterface in m_A2DValues)
                {
                    // Keys have the form "Type|InterfaceID", so Split('|') yields the board type
                    // at index 0 and the interface id at index 1; a key without a '|' would throw
                    // here.
                    string[] boardInfos = eepromInterface.Key.Split('|');
                    adValues[i].Type = boardInfos[0];
                    adValues[i].InterfaceID = boardInfos[1];
                    adValues[i].ADValues = new ADValuePair[eepromInterface.Value.Count];
                    var j = 0;
                    foreach (KeyValuePair<ushort, ushort> pair in eepromInterface.Value)
                    {
                        adValues[i].ADValues[j].Address = pair.Key;
                        // The cast is redundant because the value is already a ushort.
                        adValues[i].ADValues[j].Value = (ushort)pair.Value;
                        ++j;
                    }

                    ++i;
                }

                return adValues;
            }
            set
            {
                // The setter builds a fresh dictionary and swaps it in, discarding every earlier
                // A2D value.
                var adValues = new ConcurrentDictionary<string, SortedList<ushort, ushort>>();
                if (value != null)
                {
                    foreach (ADValueInterface adValue in value)
                    {
                        // Type and InterfaceID are joined as text without parsing, so the key
                        // keeps whatever Type text the XML holds.
                        var eepromKey = String.Format("{0}|{1}", adValue.Type, adValue.InterfaceID);
                        var adValuePairs = new SortedList<ushort, ushort>();
                        adValues[eepromKey] = adValuePairs;
                        // A null ADValues array inside an interface throws here; Add also throws
                        // on a duplicate address.
                        foreach (ADValuePair adValuePair in adValue.ADValues)
                        {
                            adValuePairs.Add(adValuePair.Address, adValuePair.Value);
                        }
                    }
                }

                m_A2DValues = adValues;
            }
        }

        [XmlElement(ElementName = "EEPROM")]
        [CustomAuditAttribute("47BC94A1-8376-4D42-8333-E5B80E9F51CD", (int)ResourceNumber.VertXDescriptor_UnitSettings, typeof(HIDDescriptorCustomFormatter))]
        public EEPROMInterface[] EEPROMValues
        {
            // Worked example: "V2000|1" holding {38: 5}, with disabled flags {38: true} and no
            // module entry, becomes Type V2000, InterfaceID 1, EvoModules [] and Settings [(38, 5,
            // Disabled true)]. Settings follow ascending address order.
            get
            {
                var eepromInterfaces = new EEPROMInterface[m_EEPROMValues.Count];
                var i = 0;
                foreach (KeyValuePair<string, SortedList<ushort, ushort>> eepromInterface in m_EEPROMValues)
                {
                    string[] boardInfos = eepromInterface.Key.Split('|');

                    IEnumerable<EvoModuleInfo> evoModules;
                    // A key with no module information yields an empty array, not null, so
                    // serialized interfaces always carry an EvoModules element.
                    if (!m_evoModulesInformation.TryGetValue(eepromInterface.Key, out evoModules))
                    {
                        evoModules = new List<EvoModuleInfo>();
                    }

                    // Parsing back to BoardType relies on keys having been built from the enum's
                    // name, e.g. "V1000|0"; a key built from any other text throws here.
                    eepromInterfaces[i].Type = (BoardType)Enum.Parse(typeof(BoardType), boardInfos[0]);
                    eepromInterfaces[i].InterfaceID = int.Parse(boardInfos[1]);
                    eepromInterfaces[i].EvoModules = evoModules.ToArray();
                    eepromInterfaces[i].Settings = new EEPROMPair[eepromInterface.Value.Count];

                    SortedList<ushort, bool> disabledInputs;
                    if (!m_EEPROMDisabledInputs.TryGetValue(eepromInterface.Key, out disabledInputs))
                    {
                        disabledInputs = new SortedList<ushort, bool>();
                    }

                    var j = 0;
                    foreach (KeyValuePair<ushort, ushort> pair in eepromInterface.Value)
                    {
                        eepromInterfaces[i].Settings[j].Address = pair.Key;
                        eepromInterfaces[i].Settings[j].Value = pair.Value;
                        bool disabled;
                        // An address with no disabled flag leaves 'disabled' at false through
                        // TryGetValue's default.
                        disabledInputs.TryGetValue(pair.Key, out disabled);
                        eepromInterfaces[i].Settings[j].Disabled = disabled;
                        ++j;
                    }

                    ++i;
                }

                return eepromInterfaces;
            }
            set
            {
                // SetEvoModuleInfo, called inside, takes this lock again. Monitor locks are
                // re-entrant, so the nested lock does not block.
                lock (m_dictionaryUpdateLock)
                {
                    var eepromValues = new ConcurrentDictionary<string, SortedList<ushort, ushort>>();
                    var disabledInputs = new ConcurrentDictionary<string, SortedList<ushort, bool>>();
                    if (value != null)
                    {
                        foreach (EEPROMInterface eepromInterface in value)
                        {
                            var eepromKey = String.Format("{0}|{1}", eepromInterface.Type, eepromInterface.InterfaceID);
                            var settings = new SortedList<ushort, ushort>();
                            var disabledSettings = new SortedList<ushort, bool>();
                            eepromValues[eepromKey] = settings;
                            disabledInputs[eepromKey] = disabledSettings;
                            // SortedList.Add throws on a duplicate address, so XML that repeats an
                            // address within one interface fails deserialization.
                            foreach (EEPROMPair pair in eepromInterface.Settings)
                            {
                                settings.Add(pair.Address, pair.Value);
                                disabledSettings.Add(pair.Address, pair.Disabled);
                            }

                            // Module info is written into the live dictionary while the EEPROM
                            // dictionaries are built as new ones and swapped in below, so modules
                            // from an earlier load stay unless overwritten.
                            SetEvoModuleInfo(eepromInterface.Type, eepromInterface.InterfaceID, eepromInterface.EvoModules);
                        }
                    }

                    // Both dictionaries are replaced only after the whole input is built, so
                    // readers see either the old or the new set, never a half-filled one.
                    m_EEPROMValues = eepromValues;
                    m_EEPROMDisabledInputs = disabledInputs;
                }
            }
        }

        [XmlElement(ElementName = "LocalA2D")]
        [CustomAuditAttribute("71431F10-CD27-4822-B03E-F75DF6FF8717", (int)ResourceNumber.VertXDescriptor_UnitSettings, typeof(HIDDescriptorCustomFormatter))]
        public LocalA2DLimits[] LocalA2D
        {
            // Limits are returned as struct copies, so editing an array element does not change
            // the descriptor.
            get
            {
                var limits = new LocalA2DLimits[m_V1000LocalA2DLimits.Count];
                // CopyTo takes a snapshot of the values; the order follows the dictionary, not the
                // address.
                m_V1000LocalA2DLimits.Values.CopyTo(limits, 0);
                return limits;
            }
            set
            {
                lock (m_dictionaryUpdateLock)
                {
                    var limits = new ConcurrentDictionary<V1000LocalA2DAddress, LocalA2DLimits>();
                    if (value != null)
                    {
                        foreach (LocalA2DLimits limit in value)
                        {
                            // Entries are keyed by the limit's own Address; two limits with the
                            // same address keep only the last one.
                            limits[(V1000LocalA2DAddress)limit.Address] = limit;
                        }
                    }

                    m_V1000LocalA2DLimits = limits;
                }
            }
        }

        [XmlElement(ElementName = "LocalDebounce")]
        [CustomAuditAttribute("88BEF538-BE47-4938-9C7B-D2D692050111", (int)ResourceNumber.VertXDescriptor_UnitSettings, typeof(HIDDescriptorCustomFormatter))]
        public EEPROMPair[] LocalDebounce
        {
            // SetLocalDebounce never sets Disabled, so entries carry false unless loaded XML
            // supplied another value.
            get
            {
                var debounceValues = new EEPROMPair[m_V1000LocalDebounce.Count];
                m_V1000LocalDebounce.Values.CopyTo(debounceValues, 0);
                return debounceValues;
            }
            set
            {
                lock (m_dictionaryUpdateLock)
                {
                    var debounceValues = new ConcurrentDictionary<V1000LocalA2DAddress, EEPROMPair>();
                    if (value != null)
                    {
                        foreach (EEPROMPair debounce in value)
                        {
                            // Entries are keyed by Address; duplicates keep the last one.
                            debounceValues[(V1000LocalA2DAddress)debounce.Address] = debounce;
                        }
                    }

                    m_V1000LocalDebounce = debounceValues;
                }
            }
        }

        /// <summary>
        /// Persisted and copied by Clone and by the XmlData setter.
        /// </summary>
        public string CertificateID { get; set; }

        #endregion

        //-----------------------------------------------------------------------------
        // Structs
        //-----------------------------------------------------------------------------
        #region struct
        public class EvoModuleInfo : IEquatable<EvoModuleInfo>
        {
            /// <summary>
            /// Equality and hashing use ModuleType and Group only. Example: a module type whose
            /// numeric value is 2, in group 3, hashes to 57*2 + 113*3 = 453. This is a class, so
            /// array copies share the same instances.
            /// </summary>
            public EdgeEvoModuleType ModuleType { get; set; }
            public int Group { get; set; }

            public bool Equals(EvoModuleInfo rhs)
            {
                return ModuleType == rhs.ModuleType && Group == rhs.Group;
            }

            public override bool Equals(object obj)
            {
                var rhs = obj as EvoModuleInfo;
                return rhs != null && Equals(rhs);
            }

            public override int GetHashCode()
            {
                return 57 * (int)ModuleType + 113 * Group;
            }

            public override string ToString()
            {
                return $"{ModuleType} Grp {Group}";
            }
        }

        /// <summary>
        /// A value type, so arrays and dictionaries hold copies, and changing an element obtained
        /// from EEPROMValues or LocalDebounce leaves the descriptor unchanged. It carries an EEPROM
        /// setting with its disabled flag or, in the debounce table, an address and an iteration
        /// count.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        public struct EEPROMPair
        {
            [XmlElement(ElementName = "Address")]
            public ushort Address { get; set; }
            [XmlElement(ElementName = "Value")]
            public ushort Value { get; set; }
            [XmlElement(ElementName = "Disabled", Type = typeof(bool))]
            public bool Disabled { get; set; }
        }

        /// <summary>
        /// A2D address and value pair; a value type like EEPROMPair.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        public struct ADValuePair
        {
            [XmlElement(ElementName = "Address")]            
            public ushort Address { get; set; }
            [XmlElement(ElementName = "Value")]
            public ushort Value { get; set; }
        }

        /// <summary>
        /// Unlike EEPROMInterface, Type and InterfaceID are plain strings here and are copied into
        /// the "Type|InterfaceID" key without parsing.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        public struct ADValueInterface
        {
            [XmlElement(ElementName = "Type")]
            public string Type { get; set; }
            [XmlElement(ElementName = "InterfaceID")]
            public string InterfaceID { get; set; }
            [XmlElement(ElementName = "ADValues")]
            public ADValuePair[] ADValues { get; set; }
        }

        /// <summary>
        /// One interface's EEPROM view: Type and InterfaceID rebuild the dictionary key, and
        /// EvoModules and Settings hold its module list and register entries.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        public struct EEPROMInterface
        {
            [XmlElement(ElementName = "Type")]
            public BoardType Type { get; set; }
            [XmlElement(ElementName = "InterfaceID")]
            public int InterfaceID { get; set; }
            [XmlElement(ElementName = "EvoModules")]
            public EvoModuleInfo[] EvoModules { get; set; }
            [XmlElement(ElementName = "Settings")]
            public EEPROMPair[] Settings { get; set; }

            //  Sole purpose: creating copies of the arrays not of the references,
            //  so we don't break any locks.
            public EEPROMInterface DeepCopy()
            {
                EEPROMInterface newObject = new EEPROMInterface();
                newObject.Type = Type;
                newObject.InterfaceID = InterfaceID;

                // Null arrays become empty arrays. EEPROMPair entries are copied by value, while
                // the EvoModuleInfo objects are class instances and stay shared with the source.
                if (EvoModules != null)
                {
                    newObject.EvoModules = new EvoModuleInfo[EvoModules.Length];
                    EvoModules.CopyTo(newObject.EvoModules, 0);
                }
                else
                {
                    newObject.EvoModules = new EvoModuleInfo[0];
                }

                if (Settings != null)
                {
                    newObject.Settings = new EEPROMPair[Settings.Length];
                    Settings.CopyTo(newObject.Settings, 0);
                }
                else
                {
                    newObject.Settings = new EEPROMPair[0];
                }

                return newObject;
            }
        }

        /// <summary>
        /// One local input's four byte limits and disabled flag. Address holds the
        /// V1000LocalA2DAddress value as an int and becomes the dictionary key in the LocalA2D
        /// setter.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        public struct LocalA2DLimits
        {
            [XmlElement(ElementName = "Address")]
            public int Address { get; set; }
            [XmlElement(ElementName = "HRUL")]
            public byte HRUL { get; set; }
            [XmlElement(ElementName = "HRLL")]
            public byte HRLL { get; set; }
            [XmlElement(ElementName = "LRUL")]
            public byte LRUL { get; set; }
            [XmlElement(ElementName = "LRLL")]
            public byte LRLL { get; set; }
            [XmlElement(ElementName = "Disabled", Type = typeof(bool))]
            public bool Disabled { get; set; }
        }

        /// <summary>
        /// Bounds are inclusive unless a flag is cleared. IsSupported accepts a version when it is
        /// below Max (or equal, if MaxIncluded) and above Min (or equal, if MinIncluded).
        /// </summary>
        public class VersionRange
        {
            public VersionRange()
            {
                MinIncluded = true;
                MaxIncluded = true;
            }

            public Version Min { get; set; }
            public bool MinIncluded { get; set; }
            public Version Max { get; set; }
            public bool MaxIncluded { get; set; }
        }

        /// <summary>
        /// One way of answering a capability, matched by type in IsSupported. Supported gives true,
        /// Unsupported gives false with its reason, and SupportedIn gives true when the firmware
        /// falls in any range. The two selector kinds call a function on the current configuration
        /// or on the asking descriptor and report "Not configured" when it returns false.
        /// </summary>
        private abstract class FeatureSupport
        {
            public class Supported : FeatureSupport
            {
            }

            public class SupportedIn : FeatureSupport
            {
                public IEnumerable<VersionRange> Ranges { get; set; }
            }

            public class Unsupported : FeatureSupport
            {
                public string Reason { get; set; }
            }

            public class SupportedBasedOnConfig : FeatureSupport
            {
                public Func<VertxConfig, bool> Selector { get; set; }
            }

            public class SupportedBasedOnDescriptor : FeatureSupport
            {
                public Func<Descriptor, bool> Selector { get; set; }
            }
        }
        #endregion //struct

        //-----------------------------------------------------------------------------
        // Functions
        //-----------------------------------------------------------------------------
        #region Functions

        public IEnumerable<EEPROMInterface> GetEEPROMInterfaces()
        {
            // A list snapshot built through the EEPROMValues getter, so each element is a separate
            // struct copy with its own arrays.
            return EEPROMValues.ToList();
        }

        /// <summary>
        /// When the key exists, the stored inner list itself is returned, not a copy, so modifying
        /// it changes this descriptor's flags in place. A missing key gives a new empty list that
        /// is not stored.
        /// </summary>
        public SortedList<ushort, bool> GetDisabledInputs(BoardType boardType, int interfaceId)
        {
            SortedList<ushort, bool> inputs;
            var key = String.Format("{0}|{1}", boardType, interfaceId);
            if (!m_EEPROMDisabledInputs.TryGetValue(key, out inputs))
            {
                inputs = new SortedList<ushort, bool>();
            }

            return inputs;
        }

        /// <summary>
        /// True only when the key exists, the address is present and its flag is true; an address
        /// with no flag entry returns false.
        /// </summary>
        public bool GetDisabledInputs(BoardType boardType, int interfaceId, ushort usAddress)
        {
            SortedList<ushort, bool> inputs;
            var key = String.Format("{0}|{1}", boardType, interfaceId);
            return (m_EEPROMDisabledInputs.TryGetValue(key, out inputs))
                                && inputs.ContainsKey(usAddress)
                                && inputs[usAddress];
        }

        /// <summary>
        /// Example: asking for V1000, interface 0, address 38 with nothing stored fails with "...
        /// Address 0x0026". The key uses the same format the setters write.
        /// </summary>
        public bool TryGetEEPROMSetting(BoardType boardType, int interfaceID, ushort address, out ushort currentSetting, out string errorMsg)
        {
            currentSetting = 0;
            errorMsg = string.Empty;

            var key = String.Format("{0}|{1}", boardType, interfaceID);
            SortedList<ushort, ushort> innerList;
            if (m_EEPROMValues.TryGetValue(key, out innerList) && innerList.ContainsKey(address))
            {
                currentSetting = innerList[address];
                return true;
            }

            errorMsg = string.Format("Unknown address (BoardType {0}, InterfaceID {1}, Address 0x{2:X4})", boardType, interfaceID,
                                         address);
            return false;
        }

        /// <summary>
        /// The int address is narrowed to ushort for the lookup, so 65574 looks up 38, while the
        /// error text shows the original number in hex.
        /// </summary>
        public bool TryGetADValue(BoardType boardType, int interfaceID, int address, out ushort currentSetting, out string errorMsg)
        {
            currentSetting = 0;
            errorMsg = string.Empty;

            var getKey = String.Format("{0}|{1}", boardType.ToString(), interfaceID);
            SortedList<ushort, ushort> innerList;
            if (m_A2DValues.TryGetValue(getKey, out innerList) && innerList.ContainsKey((ushort)address))
            {
                currentSetting = innerList[(ushort)address];
                return true;
            }

            errorMsg = string.Format("Unknown address: BoardType = {0}, IF = {1}, Address = 0x{2:X4}", boardType, interfaceID, address);
            return false;
        }

        /// <summary>
        /// Replaces only the value dictionary. Disabled flags and module information remain, and
        /// GetDisabledInputs still returns them.
        /// </summary>
        public void ClearEEPROM()
        {
            m_EEPROMValues = new ConcurrentDictionary<string, SortedList<ushort, ushort>>();
        }

        public void ClearADValue()
        {
            m_A2DValues = new ConcurrentDictionary<string, SortedList<ushort, ushort>>();
        }

        /// <summary>
        /// Example: clearing address 38 on "V1000|0" stores new lists without 38, both for values
        /// and for flags. If neither list has the address, nothing is replaced and the lock is not
        /// taken.
        /// </summary>
        public void ClearEEPROMSetting(BoardType boardType, int interfaceId, ushort address)
        {
            var key = String.Format("{0}|{1}", boardType.ToString(), interfaceId);

            SortedList<ushort, ushort> innerSettingsList;
            // These checks run outside the lock; the copies made inside start from the lists read
            // here.
            bool hasSetting = m_EEPROMValues.TryGetValue(key, out innerSettingsList) && innerSettingsList.ContainsKey(address);

            SortedList<ushort, bool> innerDisabledList;
            bool hasDisabled = m_EEPROMDisabledInputs.TryGetValue(key, out innerDisabledList) && innerDisabledList.ContainsKey(address);

            if (hasDisabled || hasSetting)
            {
                lock (m_dictionaryUpdateLock)
                {
                    if (hasSetting)
                    {
                        // The inner list is copied and the copy is replaced, never edited in
                        // place, so a reader holding the old list is not changed under it.
                        var newList = new SortedList<ushort, ushort>(innerSettingsList);
                        newList.Remove(address);
                        m_EEPROMValues[key] = newList;
                    }

                    if (hasDisabled)
                    {
                        var newList = new SortedList<ushort, bool>(innerDisabledList);
                        newList.Remove(address);
                        m_EEPROMDisabledInputs[key] = newList;
                    }
                }
            }
        }

        /// <summary>
        /// Removing an address that has no entry does nothing.
        /// </summary>
        public void ClearLocalA2DLimits(V1000LocalA2DAddress eA2DAddress)
        {
            lock (m_dictionaryUpdateLock)
            {
                LocalA2DLimits items;
                m_V1000LocalA2DLimits.TryRemove(eA2DAddress, out items);
            }
        }

        public void ClearLocalDebounce(V1000LocalA2DAddress eA2DAddress)
        {
            lock (m_dictionaryUpdateLock)
            {
                EEPROMPair items;
                m_V1000LocalDebounce.TryRemove(eA2DAddress, out items);
            }
        }

        public void SetA2DValue(BoardType eBoardType, int nInterfaceId, ushort usAddress, ushort usValue)
        {
            //  This one was just set a single entry, not the inner list itself...
            var key = String.Format("{0}|{1}", eBoardType.ToString(), nInterfaceId);

            lock (m_dictionaryUpdateLock)
            {
                SortedList<ushort, ushort> oldInner;
                SortedList<ushort, ushort> newInner;
                if (!m_A2DValues.TryGetValue(key, out oldInner))
                {
                    newInner = new SortedList<ushort, ushort>();
                    newInner.Add(usAddress, usValue);
                }
                else
                {
                    // A copy-on-write update: the new list holds the old entries plus this
                    // address, and replaces the old list in one assignment.
                    newInner = new SortedList<ushort, ushort>(oldInner);
                    newInner[usAddress] = usValue;
                }
                m_A2DValues[key] = newInner;
            }
        }

        public void SetEvoModuleInfo(BoardType boardType, int interfaceID, IEnumerable<EvoModuleInfo> modules)
        {
            if (modules == null)
            {
                return;
            }

            // An array passed in is stored as-is without a copy; any other sequence is
            // materialized once.
            var modulesArray = modules as EvoModuleInfo[] ?? modules.ToArray();
            // Null or empty module lists are ignored, so existing module information for this key
            // is kept, never cleared.
            if (!modulesArray.Any())
            {
                return;
            }

            var key = $"{boardType}|{interfaceID}";

            lock (m_dictionaryUpdateLock)
            {
                m_evoModulesInformation[key] = modulesArray;
            }
        }

        /// <summary>
        /// This shorter overload stores the setting as not disabled.
        /// </summary>
        public void SetEEPROMSetting(BoardType eBoardType, int nInterfaceID, ushort usAddress, ushort usValue)
        {
            SetEEPROMSetting(eBoardType, nInterfaceID, usAddress, usValue, false);
        }

        public void SetEEPROMSetting(BoardType eBoardType, int nInterfaceID, ushort usAddress, ushort usValue, bool disabled)
        {
            // Out-of-range interface or address pairs are dropped silently rather than stored.
            if (!DeviceHelper.IsValidInterfaceAndAddressForEeprom(nInterfaceID, usAddress))
            {
                //Invalid input range
                return;
            }

            //  This one was just set a single entry, not the inner list itself...
            lock (m_dictionaryUpdateLock)
            {
                // Example: V1000, interface 2, address 38, value 5 replaces the lists under
                // "V1000|2" with copies holding 38 → 5 and 38 → the given disabled flag.
                var key = String.Format("{0}|{1}", eBoardType, nInterfaceID);

                // Update EEPROM
                SortedList<ushort, ushort> oldEEPROMInner;
                SortedList<ushort, ushort> newEEPROMInner;
                if (!m_EEPROMValues.TryGetValue(key, out oldEEPROMInner))
                {
                    newEEPROMInner = new SortedList<ushort, ushort>();
                }
                else
                {
                    newEEPROMInner = new SortedList<ushort, ushort>(oldEEPROMInner);
                }

                // Indexer assignment adds or overwrites, so setting an existing address again
                // replaces its value instead of throwing.
                newEEPROMInner[usAddress] = usValue;
                m_EEPROMValues[key] = newEEPROMInner;

                // Update Dabled Inputs
                SortedList<ushort, bool> oldDisabledInner;
                SortedList<ushort, bool> newDisabledInner;
                if (!m_EEPROMDisabledInputs.TryGetValue(key, out oldDisabledInner))
                {
                    newDisabledInner = new SortedList<ushort, bool>();
                }
                else
                {
                    newDisabledInner = new SortedList<ushort, bool>(oldDisabledInner);
                }

                // The disabled flag is stored under the same key and address as the value, keeping
                // the two dictionaries aligned for EEPROMValues' getter.
                newDisabledInner[usAddress] = disabled;
                m_EEPROMDisabledInputs[key] = newDisabledInner;
            }
        }

        /// <summary>
        /// Overwrites any earlier limits for this address. The enum is stored as an int in Address,
        /// so the LocalA2D setter can rebuild the same key.
        /// </summary>
        public void SetLocalA2DLimits(V1000LocalA2DAddress eA2DAddress, byte bHRUL, byte bHRLL, byte bLRUL, byte bLRLL, bool disabled)
        {
            lock (m_dictionaryUpdateLock)
            {
                var limits = new LocalA2DLimits
                {
                    Address = (int) eA2DAddress,
                    HRUL = bHRUL, 
                    HRLL = bHRLL, 
                    LRUL = bLRUL, 
                    LRLL = bLRLL, 
                    Disabled = disabled 
                };

                m_V1000LocalA2DLimits[eA2DAddress] = limits;
            }
        }

        /// <summary>
        /// Every output is zero or false when the address has no entry, so only the return value
        /// tells an unset address apart from stored zeros.
        /// </summary>
        public bool TryGetLocalA2DLimits(V1000LocalA2DAddress eA2DAddress, out byte bHRUL, out byte bHRLL, out byte bLRUL, out byte bLRLL, out bool disabled)
        {
            bHRUL = 0;
            bHRLL = 0;
            bLRUL = 0;
            bLRLL = 0;
            disabled = false;

            LocalA2DLimits limits;
            if (m_V1000LocalA2DLimits.TryGetValue(eA2DAddress, out limits))
            {
                bHRUL = limits.HRUL;
                bHRLL = limits.HRLL;
                bLRUL = limits.LRUL;
                bLRLL = limits.LRLL;
                disabled = limits.Disabled;

                return true;
            }


            return false;
        }

        /// <summary>
        /// A snapshot of struct copies taken through the LocalA2D getter.
        /// </summary>
        public IEnumerable<LocalA2DLimits> GetLocalA2DLimits()
        {
            return LocalA2D.ToList();
        }

        /// <summary>
        /// Replaces the whole limits dictionary; ClearLocalA2DLimits removes a single address.
        /// </summary>
        public void ClearLocalA2D()
        {
            m_V1000LocalA2DLimits = new ConcurrentDictionary<V1000LocalA2DAddress, LocalA2DLimits>();
        }

        public bool TryGetLocalDebounce(V1000LocalA2DAddress eA2DAddress, out byte debounceIterations)
        {
            debounceIterations = 0;
            EEPROMPair limits;
            if (!m_V1000LocalDebounce.TryGetValue(eA2DAddress, out limits))
            {
                return false;
            }

            // Debounce values are stored as ushort but read back truncated to a byte;
            // SetLocalDebounce only ever writes byte values.
            debounceIterations = (byte)limits.Value;
            return true;
        }

        public IEnumerable<EEPROMPair> GetLocalDebounceValues()
        {
            return LocalDebounce.ToList();
        }

        /// <summary>
        /// The byte count is widened into EEPROMPair.Value and the enum into Address, and Disabled
        /// stays false.
        /// </summary>
        public void SetLocalDebounce(V1000LocalA2DAddress eA2DAddress, byte nIterations)
        {
            lock (m_dictionaryUpdateLock)
            {
                var limits = new EEPROMPair
                {
                    Address = (ushort)eA2DAddress,
                    Value = nIterations
                };

                m_V1000LocalDebounce[eA2DAddress] = limits;
            }
        }

        /// <summary>
        /// Replaces the whole debounce table; the overload that takes an address removes one entry.
        /// </summary>
        public void ClearLocalDebounce()
        {
            lock (m_dictionaryUpdateLock)
            {
                m_V1000LocalDebounce = new ConcurrentDictionary<V1000LocalA2DAddress, EEPROMPair>();
            }
        }
        
        /// <summary>
        /// Because ~A &amp; ~B &amp; ~C equals ~(A | B | C), all three flag groups are cleared and
        /// every other bit passes through; for example, Outputs | Partitions plus any other flag
        /// leaves only that other flag.
        /// </summary>
        public void FilterOfflineSynchronizationRequest(ref OfflineSynchronizationOperationType type)
        {
            // We remove the "Partition" flag because any changes to the partitions happens through Triggers
            // and is managed via the partition scheduler.
            // We remove the "Controlled Outputs" flag because: Since the 5.12 UnitUpgradeStep.ResetOutputsState will clear all outputs.
            // and UnitUpgradeStep.PushIoControlDataToUnit will push all the output states.
            type &= ~OfflineSynchronizationOperationType.All_APConfiguration &
                    ~OfflineSynchronizationOperationType.Outputs & // Output schedules are pushed by default. Controlled outputs is separate.
                    ~OfflineSynchronizationOperationType.Partitions;
        }

        /// <summary>
        /// Disabled-input flags and module information are not cleared here on any board.
        /// </summary>
        public void ClearCachedSettings()
        {
            // Local A2D limits and debounce apply only to V1000 boards; other boards keep whatever
            // those dictionaries hold.
            if (BoardType == BoardType.V1000)
            {
                ClearLocalA2D();
                ClearLocalDebounce();
            }
            ClearEEPROM();
            ClearADValue();
        }

        public bool IsEvo
        {
            get
            {
                // Board type plays no part: Evo means any firmware at or above 2.3.1.0.
                return ParsedFirmwareVersion >= FirstEvoVersion;
            }
        }

        /// <summary>
        /// Board type alone, with firmware ignored; IsEvo is the reverse and ignores board type.
        /// </summary>
        public bool IsEdgeEvo
        {
            get
            {
                return BoardType == BoardType.EH400;
            }
        }

        /// <summary>
        /// Each call reads Seed, so every returned object carries a new random seed, and the
        /// endpoint pairs the given address with ControlPort.
        /// </summary>
        public AddUnitInfo GetAddUnitInfo(IPAddress ip, string sUsername, string sPassword)
        {
            return new VertXAddUnitInfo(new IPEndPoint(ip, ControlPort),
                                        string.Empty,
                                        sUsername,
                                        sPassword,
                                        Seed,
                                        string.Empty,
                                        SecureMode);
        }

        /// <summary>
        /// Passes the current dictionary objects, read without the lock, together with the board
        /// type.
        /// </summary>
        public EepromDescriptor ConstructEepromDescriptor()
        {
            var descriptor = new EepromDescriptor();
            descriptor.SetEEPROMValues(m_EEPROMValues);
            descriptor.SetV1000LocalA2DLimits(m_V1000LocalA2DLimits);
            descriptor.SetV1000LocalDebounce(m_V1000LocalDebounce);
            descriptor.SetEEPROMDisabledInputs(m_EEPROMDisabledInputs);
            descriptor.SetEvoModulesInformation(m_evoModulesInformation);
            descriptor.BoardType = BoardType;

            return descriptor;
        }

        public IUnitConnectionInfo ExtractConnectionInfoFromUnitInfo(AddUnitInfo unitInfo)
        {
            var vertxUnitInfo = unitInfo as VertXAddUnitInfo;
            if (vertxUnitInfo != null)
            {
                return new VertXExtensionConnectionInfo(vertxUnitInfo.UnitEndpoint, vertxUnitInfo.Username, vertxUnitInfo.Password, vertxUnitInfo.SharedSeed, vertxUnitInfo.TranslatedHostIP, vertxUnitInfo.SecureMode);
            }
            
            // Non-VertX unit info yields an endpoint of IPAddress.None and port 0 instead of
            // throwing.
            return new DeviceExtensionConnectionInfo(new IPEndPoint(IPAddress.None, 0));
        }

        public IUnitConnectionInfo GetConnectionInfo(ConnectionInfoOutOfDescriptor extraInfo)
        {
            // When an IP was discovered, missing credentials become empty strings; otherwise the
            // stored username and decrypted password are used, along with the static address.
            return DiscoveredIPAddress != null ? new VertXExtensionConnectionInfo(new IPEndPoint(IPAddress.Parse(DiscoveredIPAddress), ControlPort), extraInfo?.Username ?? string.Empty, extraInfo?.Password ?? string.Empty, SharedSeed, TranslatedHostAddress, SecureMode) : new VertXExtensionConnectionInfo(new IPEndPoint(StaticIPAddress, ControlPort), extraInfo?.Username ?? Username, extraInfo?.Password ?? Password, SharedSeed, TranslatedHostAddress, SecureMode);
        }

        public IDeviceExtensionDescriptor MergeDiscoveryInformation(IDeviceExtensionDescriptor fromDiscovery)
        {
            // The discovery information is not used; the result is always a plain clone of this
            // descriptor.
            return Clone() as Descriptor;
        }

        /// <summary>
        /// Details is null for every supported answer and for some fixed refusals; in every other
        /// case it carries the reason for refusing.
        /// </summary>
        public bool IsSupported(UnitCapabilityRequest capability, out IUnitCapabilityResponse details)
        {
            FeatureSupport support;
            // Entries in the static table take precedence; only capabilities not listed there
            // reach the type checks below.
            if (s_features.TryGetValue(capability.IdCapability, out support))
            {
                if (support is FeatureSupport.Supported)
                {
                    details = null;
                    return true;
                }

                var notSupported = support as FeatureSupport.Unsupported;
                if (notSupported != null)
                {
                    details = new UnitCapabilityNotSupportedResponse(notSupported.Reason);
                    return false;
                }

                var supportedIn = support as FeatureSupport.SupportedIn;
                if (supportedIn != null)
                {
                    var thisVersion = ParsedFirmwareVersion;
                    var supported = supportedIn.Ranges.Any(range =>
                    {
                        if ((range.MaxIncluded ? thisVersion <= range.Max : thisVersion < range.Max))
                        {
                            return range.MinIncluded ? thisVersion >= range.Min : thisVersion > range.Min;
                        }

                        return false;
                    });

                    details = null;
                    return supported;
                }

                var basedOnConfig = support as FeatureSupport.SupportedBasedOnConfig;
                if (basedOnConfig != null)
                {
                    var config = VertXConfiguration.Config;
                    var supported = basedOnConfig.Selector(config);
                    if (!supported)
                    {
                        details = new UnitCapabilityNotSupportedResponse("Not configured");
                        return supported;
                    }

                    details = null;
                    return supported;
                }

                var basedOnDescriptor = support as FeatureSupport.SupportedBasedOnDescriptor;
                if (basedOnDescriptor != null)
                {
                    var desc = this;
                    var supported = basedOnDescriptor.Selector(desc);
                    if (!supported)
                    {
                        details = new UnitCapabilityNotSupportedResponse("Not configured");
                        return supported;
                    }

                    details = null;
                    return supported;
                }
            }

            // Only hard and soft antipassback modes are accepted.
            var antipassback = capability as UnitCapabilities.AntiPassbackOnSchedule;
            if (antipassback != null)
            {
                details = null;
                return antipassback.Mode == AntipassbackMode.Hard || antipassback.Mode == AntipassbackMode.Soft;
            }

            // Supported only when first-person rule is enabled in configuration.
            if (capability == UnitCapabilities.FirstPersonRuleOnSchedules)
            {
                if (!VertXConfiguration.Config.EnableFirstPersonRule)
                {
                    details = new UnitCapabilityNotSupportedResponse(TLanguage.GetString((int)ResourceNumber.VertXDb_Schedule_Mandatory_Error_Message));
                    return false;
                }

                details = null;
                return true;
            }

            // Held-open and forced-open event capabilities are accepted without conditions.
            var doorHeldOpen = capability as UnitCapabilities.ProduceDoorHeldOpenEvents;
            if (doorHeldOpen != null)
            {
                details = null;
                return true;
            }

            var doorForcedOpen = capability as UnitCapabilities.ProduceDoorForcedOpenEvents;
            if (doorForcedOpen != null)
            {
                details = null;
                return true;
            }

            var supervisors = capability as UnitCapabilities.FirstPersonRuleSupervisors;
            if (supervisors != null)
            {
                // The limit is exclusive: with a configured maximum of 3, a count of 3 is already
                // rejected.
                if (supervisors.Count >= VertXConfiguration.Config.VertXFirstInRuleMaxSupervisors)
                {
                    details = new UnitCapabilityNotSupportedResponse($"More than configured {VertXConfiguration.Config.VertXFirstInRuleMaxSupervisors} maximum supervisors");
                    return false;
                }

                details = null;
                return true;
            }

            var offset = capability as UnitCapabilities.FirstPersonRuleScheduleOffset;
            if (offset != null)
            {
                // Only a zero or negative offset is accepted.
                if (offset.Offset.TotalMilliseconds > 0)
                {
                    details = new UnitCapabilityNotSupportedResponse(TLanguage.GetString((int)ResourceNumber.VertX_FirstPersonCapability_NotSupportedMessage));
                    return false;
                }

                details = null;
                return true;
            }

            var supportRelockDelay = capability as UnitCapabilities.SupportsRelockDelay;
            if (supportRelockDelay != null)
            {
                // Without relock-on-close the delay is capped at 27 minutes (1620 s); with
                // relock-on-close any delay is accepted.
                if (!supportRelockDelay.RelockOnClose && supportRelockDelay.DoorRelockDelay.TotalSeconds > 27 * 60)
                {
                    details = new UnitCapabilityNotSupportedResponse(TLanguage.GetString((int)ResourceNumber.VertXDescriptor_RelockCapability_MaximumSupportDelayMessage));
                    return false;
                }
                details = null;
                return true;
            }

            // The checks run in order: the event type must be one of the six listed, then
            // ConfigureEvent2ActionInUnit must be on. For example, a granted-access event with
            // that option off is refused with the configuration reason.
            if (capability is UnitCapabilities.SupportOfflineDoorTriggerOutputActions cap)
            {
                var supportOfflineDoorTriggerOutputActions = new List<EventType>
                {
                    EventType.AccessArea_DenyLocalHardAntipassback,
                    EventType.DoorValidation_Forced,
                    EventType.DoorValidation_HeldOpen,
                    EventType.DoorValidation_Denied,
                    EventType.DoorValidation_Granted,
                    EventType.System_Incomplete_Synchronization
                };
                var eventType = cap.EventType;
                if (!supportOfflineDoorTriggerOutputActions.Contains(eventType))
                {
                    details = new UnitCapabilityNotSupportedResponse("This door event type trigger is not supported");
                    return false;
                }

                if (!VertXConfiguration.Config.ConfigureEvent2ActionInUnit)
                {
                    details = new UnitCapabilityNotSupportedResponse("Not configured to push them to the unit");
                    return false;
                }

                details = null;
                return true;
            }

            var isSupportedZone = capability as UnitCapabilities.IsSupportedZone;
            if (isSupportedZone != null)
            {
                // A zone is accepted with up to and including 40 devices.
                var supported = isSupportedZone.DeviceCount <= 40;
                if (supported)
                {
                    details = null;
                    return true;
                }

                details = new UnitCapabilityNotSupportedResponse("Max 40 devices per zone");
                return false;
            }

            if (capability is UnitCapabilities.IgnoreRexForXAfterClose rex)
            {
                // Only a zero ignore delay is supported; any other delay is reported with a
                // reason.
                details = rex.IgnoreDelay != TimeSpan.Zero ? new UnitCapabilityNotSupportedResponse("Not supported on HID") : null;
                return rex.IgnoreDelay == TimeSpan.Zero;
            }

            // Fixed answers for four ids: escorted access is refused with a reason, and the two
            // monitoring ids and the flying-rule id are refused with null details.
            if (capability.IdCapability == AccessControl.Interfaces.AccessManager.Capabilities.ESCORTED_ACCESS_CONTROL)
            {
                details = new UnitCapabilityNotSupportedResponse("Not supported on HID");
                return false;
            }

            if (capability.IdCapability == AccessControl.Interfaces.AccessManager.Capabilities.EVO_STATUS_MONITORING)
            {
                details = null;
                return false;
            }

            if (capability.IdCapability == AccessControl.Interfaces.AccessManager.Capabilities.POE_STATUS_MONITORING)
            {
                details = null;
                return false;
            }

            if (capability.IdCapability == AccessControl.Interfaces.AccessManager.Capabilities.FLYING_RULE_BOTH_DIRECTIONS)
            {
                details = null;
                return false;
            }

            // Falling through here reaches a developer alert and a "Not specified" refusal, so
            // every new capability must be handled above or in s_features.
            Developer.RaiseAttention("Capability Id: [{0}] is not specified for VertX extension, please add it to the IsSupported method.", capability.IdCapability);
            details = new UnitCapabilityNotSupportedResponse("Not specified");
            return false;
        }

        /// <summary>
        /// Reads the MAC address over HTTP with the given password and maps failures to enrollment
        /// error codes. Example: a 401 with password "x" retries with "", and a second 401 throws
        /// the invalid-credentials code. A 400 throws that code at once, a refused connection runs
        /// a plain HTTP check to choose between not found and communication error, and anything
        /// else is not found.
        /// </summary>
        private static string GetSerialNumber(string ip, string password)
        {
            try
            {
                var response = VertxSetupAccessor.getGatewayInformation(ip, password);
                // Matches six hex byte pairs with optional ':' or '-' separators, e.g.
                // "00:06:8E:01:02:03" or "00068E010203"; if nothing matches, an empty string is
                // returned.
                var regex = new Regex(@"([0-9a-fA-F]{2}(?:[:-]?[0-9a-fA-F]{2}){5})");
                // Only the first match is kept, so a response holding several MAC-like runs yields
                // the first one.
                return regex.Match(response).Value.Trim();
            }
            catch (WebException webException)
            {
                //Check if not able to connect to the unit
                if (webException.InnerException != null)
                {
                    var innerException = webException.InnerException as SocketException;
                    // A refused connection is split in two: if a plain HTTP check also fails the
                    // unit is treated as not found, otherwise as a communication error.
                    if (innerException != null && innerException.SocketErrorCode == SocketError.ConnectionRefused)
                    {
                        try
                        {
                            VertxSetupAccessor.checkHttpConnection(ip);
                        }
                        catch
                        {
                            throw new UnitEnrollmentException((Int32)VertXManualEnrollmentErrors.UNIT_NOT_FOUND, webException.Message);
                        }

                        throw new UnitEnrollmentException((Int32)VertXManualEnrollmentErrors.COMMUNICATION_ERROR, webException.Message);
                    }
                }

                var response = webException.Response as HttpWebResponse;
                if (response?.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // A 401 with a password retries once with an empty password; a second 401 with
                    // the empty password ends the recursion as invalid credentials.
                    if (password != string.Empty)
                    {
                        return GetSerialNumber(ip, string.Empty);
                    }

                    throw new UnitEnrollmentException((Int32)VertXManualEnrollmentErrors.EVO_INVALID_USERNAME_OR_PASSWORD, webException.Message);
                }

                if (response?.StatusCode == HttpStatusCode.BadRequest)
                {
                    throw new UnitEnrollmentException((Int32) VertXManualEnrollmentErrors.EVO_INVALID_USERNAME_OR_PASSWORD, webException.Message);
                }

                throw new UnitEnrollmentException((Int32)VertXManualEnrollmentErrors.UNIT_NOT_FOUND, webException.Message);
            }
        }

        /// <summary>
        /// The work runs on a thread-pool thread through Task.Run, and exceptions thrown there,
        /// including UnitEnrollmentException, surface at the await. An unsupported connection info
        /// type throws ArgumentException, which the async method stores in the returned task.
        /// </summary>
        public async System.Threading.Tasks.Task<IDeviceExtensionDescriptor> GetDescriptorAsync(IUnitConnectionInfo connectionInfo)
        {
            if (connectionInfo is VertXExtensionConnectionInfo vertxConnectionInfo)
            {
                var ip = vertxConnectionInfo.EndPoint.Address.ToString();
                var password = vertxConnectionInfo.Password;
                // The serial number is written into a clone, so this descriptor is left unchanged
                // whether the lookup succeeds or throws.
                var descriptor = Clone() as Descriptor;
                await System.Threading.Tasks.Task.Run(() =>
                {
                    // Secure mode reads the address over HTTP using only the password; otherwise a
                    // shell session is opened with both username and password.
                    if (vertxConnectionInfo.SecureMode)
                    {
                        descriptor.SerialNumber = GetSerialNumber(ip, password);
                    }
                    else
                    {
                        ConnectResult connectRes;
                        var client = GetCommunicationClient(vertxConnectionInfo.EndPoint,
                            vertxConnectionInfo.Username,
                            vertxConnectionInfo.Password, out connectRes);
                        if (connectRes == ConnectResult.Success && client != null)
                        {
                            // The MAC address is read only after the unit reports that bootup is
                            // done.
                            client.WaitForBootupCompletion();
                            var sMacAddress = client.MacAddress;
                            descriptor.SerialNumber = sMacAddress;
                            client.Dispose(true);
                        }
                        else
                        {
                            // This branch is also reached when the client is null, in which case
                            // the call throws NullReferenceException before the switch.
                            client.Dispose(true);

                            switch (connectRes)
                            {
                                case ConnectResult.CannotConnect:
                                case ConnectResult.Failed:
                                    throw new UnitEnrollmentException((Int32)VertXManualEnrollmentErrors.UNIT_NOT_FOUND,
                                        "Could not establish telnet / SSH session with the unit.");
                                case ConnectResult.LoginError:
                                case ConnectResult.InvalidCredential:
                                    throw new UnitEnrollmentException((Int32)VertXManualEnrollmentErrors.EVO_INVALID_USERNAME_OR_PASSWORD,
                                        "Invalid credential");

                                default:
                                    throw new UnitEnrollmentException((Int32)VertXManualEnrollmentErrors.UNIT_NOT_FOUND,
                                        "Could not establish telnet / SSH session with the unit.");
                            }
                        }
                    }
                });
                return descriptor;
            }

            throw new ArgumentException("Invalid connection info", "connectionInfo");
        }

        /// <summary>
        /// The client from the last attempt is returned even when that attempt failed, and the
        /// caller disposes it on both paths. Example: an Evo unit with UseSsh off gets Failed from
        /// the SSH step without a client and then a telnet client. A non-Evo unit whose telnet
        /// login returns LoginError gets no SSH attempt.
        /// </summary>
        private ICommunicationClient GetCommunicationClient(IPEndPoint endPoint, string userName, string userPassword, out ConnectResult connectResult)
        {
            connectResult = ConnectResult.Failed;
            ICommunicationClient communicationClient = null;

            // Evo firmware tries SSH first and falls back to telnet; older firmware tries telnet
            // first. Only a Failed result triggers the fallback, so a login error is returned as
            // is.
            var shouldStartWithSsh = IsEvo;

            Func<ConnectResult> setupSshCommunication = () =>
            {
                // With SSH disabled in configuration the SSH attempt reports Failed without
                // creating a client, so the telnet path is the only one used.
                if (VertXConfiguration.Config.UseSsh)
                {
                    communicationClient = new SshClientWrapper();
                    return communicationClient.UpdateConnectionInfo(endPoint, userName, userPassword);
                }

                return ConnectResult.Failed;
            };

            Func<ConnectResult> setupTelnetCommunication = () =>
            {
                communicationClient = new TelnetClient();
                // Telnet uses the configured telnet port in place of the endpoint's port.
                return communicationClient.UpdateConnectionInfo(new IPEndPoint(endPoint.Address, (int)VertXConfiguration.Config.TelnetPort), userName, userPassword);
            };

            if (shouldStartWithSsh)
            {
                connectResult = setupSshCommunication();

                if (connectResult == ConnectResult.Failed)
                {
                    connectResult = setupTelnetCommunication();
                }
            }
            else
            {
                connectResult = setupTelnetCommunication();

                if (connectResult == ConnectResult.Failed)
                {
                    connectResult = setupSshCommunication();
                }
            }

            return communicationClient;
        }
        #endregion
    }
}
