/*
 * Holds the XML-serializable configuration of one SMC-family unit (serial, request base URL,
 * credentials, certificate, subtype, flags) and answers questions derived from it. The
 * ExtensionSubType byte picks the model name, the nickname prefix, the configuration pages, clock
 * sync and whether the password can be changed. Setting SerialNumber or ExtensionSubType
 * recomputes Nickname. XmlData round-trips the object through a shared serializer, and
 * CopyTo/Clone copy it field by field, so GetDescriptorAsync and MergeDiscoveryInformation return
 * updated copies and leave the current instance unchanged. Capability checks consult
 * TalrorixCapabilities first, then local elevator and mixed-mode rules.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Lantedor.Platform.Audit;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.AccessControl.Interfaces.AccessManager;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.DeviceExtension.SMC.UI;
using Lantedor.AccessControl.Common.Tools;
using Lantedor.Sentinel.Resources;
using Lantedor.AccessControl.Extensions.Talrorix.Descriptors;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Diagnostics.Logging;
using Lantedor.Synergis.Routables.Actions.Unit;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// SMC Descriptor.
    /// </summary>
    [Serializable, XmlRoot("Unit")]
    public sealed class SMCDescriptor : SMCStaticDescriptor, IDeviceExtensionDescriptor, ICloneable,
                                IDeviceSpecificXMLFormatter, IUnitCapabilitiesSupport, IAuditable, ISMCDescriptor, IRequestsCustomFields, ICanAcquireDescriptorFromUnitConnectionInfo
    {
        #region Private fields

        /// <summary>
        /// One serializer shared by the XmlData getter and setter, so the costly XmlSerializer
        /// construction for this type happens once per process rather than on every round trip.
        /// </summary>
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(SMCDescriptor));

        public const string ModelLongForm = "Synergis Master Controller";
        public const string OldModelNameShortForm = "SMC";
        public const string CloudLinkModelLongForm = "Synergis Cloud Link";

        public const string ModelShortForm = "SCL";
        /// <summary>
        /// Treated as "no serial" by SerialNumberIsEmpty. Both constructors overwrite this
        /// initializer, so the parameterless constructor leaves an empty string, not this value.
        /// </summary>
        private const string DEFAULT_SERIAL = "000000000000";
        /// <summary>
        /// The constructor assigns these defaults, and the IsDefault* helpers compare against them
        /// with case-sensitive invariant-culture comparison.
        /// </summary>
        private const string DEFAULT_USERNAME = "admin";
        private const string DEFAULT_SYNERGISIX_USERNAME = "AM.SIX.IntrusionManager";
        private const string DEFAULT_PASSWORD = "talrorix";


        /// <summary>
        /// Subtype code read by GetModel and GetNamePrefix: 0, 1, 2 and 3 map to known names, and
        /// anything else yields the "?SCL" fallback. Write it through ExtensionSubType so Nickname
        /// stays in step.
        /// </summary>
        private byte m_extensionSubtype;
        private string m_serial = DEFAULT_SERIAL;

        /// <summary>
        /// Capability ids the unit declared. It is changed only through SupportsElevatorControl and
        /// copied by CopyTo. It reaches XML through that public property, not through this field.
        /// </summary>
        [XmlIgnore]
        private IImmutableSet<Capabilities> m_supportedFeatures = ImmutableHashSet<Capabilities>.Empty;

        #endregion

        #region Lifecyle
        /// <summary>
        /// XmlSerializer and Clone need this public parameterless constructor. With an empty serial
        /// and subtype 0, the nickname comes out as just the "SMC" prefix.
        /// </summary>
        public SMCDescriptor() : this(0, string.Empty, string.Empty, 0, IPAddress.Any) { }

        /// <summary>
        /// SerialNumber and ExtensionSubType each recompute Nickname through their setters, so the
        /// explicit Nickname assignment is repeated once more after the subtype is set. For
        /// example, serial "123" with subtype 2 ends as "SCL123".
        /// </summary>
        internal SMCDescriptor(int discoveryPort, string strSerial, string requestBase, byte extensionSubtype, System.Net.IPAddress address)
            : base()
        {
            DiscoveryPort = discoveryPort;
            SerialNumber = strSerial;
            RequestBase = requestBase;
            Nickname = GetName(strSerial, extensionSubtype);

            Username = DEFAULT_USERNAME;
            Password = DEFAULT_PASSWORD;
            ExtensionSubType = extensionSubtype;
            IPAddress = address;

            // Record the default as mixed mode at all times.
            MixedMode = true;
        }
        #endregion

        /// <summary>
        /// Callers must pass non-null strings, because Equals is called on the arguments. Compare
        /// IsUsingDefaultUsernameAndPassword, which tolerates null.
        /// </summary>
        public static bool IsDefaultUsernameAndPassword(string username, string password) =>
            username.Equals(DEFAULT_USERNAME, System.StringComparison.InvariantCulture) && password.Equals(DEFAULT_PASSWORD, System.StringComparison.InvariantCulture);

        public static bool IsDefaultUsername(string username) => username.Equals(DEFAULT_USERNAME, System.StringComparison.InvariantCulture);

        public static bool IsDefaultPassword(string password) => password.Equals(DEFAULT_PASSWORD, System.StringComparison.InvariantCulture);

        /// <summary>
        /// False only for the appliance subtype 1. It controls whether TypeConfigUI offers the unit
        /// web page.
        /// </summary>
        private bool ShowUnitWebPage => m_extensionSubtype != 1;

        /// <summary>
        /// Absolute base URL of the unit. ControlPort parses it, GetDescriptorAsync appends
        /// "/Controller/Serial" to it, and MergeDiscoveryInformation may rewrite its host.
        /// </summary>
        [StringAudit("2B6FCAF3-C196-4D92-A458-C673F1DAF884", 10089)]
        public string RequestBase { get; set; }

        /// <summary>
        /// Excluded from XML. Because the XmlData setter copies from a freshly constructed
        /// instance, setting XmlData resets this and Password to the constructor defaults.
        /// </summary>
        [XmlIgnore]
        public string Username { get; set; }

        [XmlIgnore]
        public string Password { get; set; }

        [XmlIgnore]
        public string SynergisIXUsername { get { return DEFAULT_SYNERGISIX_USERNAME; } }

        [XmlIgnore]
        public string SynergisIXPassword { get; }

        /// <summary>
        /// Decoded again from CertificateID on every read, and it yields null instead of throwing
        /// when the stored text is empty or undecodable.
        /// </summary>
        [XmlIgnore]
        public X509Certificate2 Certificate => GetCertificateFromFullRawDataString(CertificateID);

        /// <summary>
        /// Base64 text of the unit's raw certificate, persisted in XML. GetDescriptorAsync compares
        /// it byte for byte with the certificate the server presents.
        /// </summary>
        public string CertificateID { get; set; }

        [BooleanAudit("2D429B2E-BA83-43ED-AB78-A40DE87ED168", 10091, 795, 786)]
        public bool IgnoreProxy { get; set; }
        
        /// <summary>
        /// Not serialized and not copied by CopyTo, so a clone keeps IPAddress.Any from the
        /// parameterless constructor.
        /// </summary>
        [XmlIgnore]
        public System.Net.IPAddress IPAddress { get; set; }

        /// <summary>
        /// False only for subtype 3.
        /// </summary>
        public bool SyncClock => ExtensionSubType != 3;

        [XmlIgnore]
        public Collection<Type> TypeConfigUI
        {
            get
            {
                // Order for subtype 1: hardware page, then connectivity. For other subtypes: web
                // page, then the hardware page when DynamicHardwareUI is supported, then
                // connectivity. The two hardware-page conditions exclude each other, so the page
                // is added at most once.
                var config = new Collection<System.Type>();

                if (m_extensionSubtype == 1)
                {
                    config.Add(typeof(WrappedHardwareConfigurationPage));
                }

                if (this.ShowUnitWebPage)
                {
                    config.Add(typeof(Lantedor.AccessControl.Extensions.SMC.UI.SmcUiContainerUnitWebPage));
                }

                IUnitCapabilityResponse unusedDetails;
                if (m_extensionSubtype != 1 && this.IsSupported(SMCCapabilities.DynamicHardwareUI, out unusedDetails))
                {
                    config.Add(typeof(WrappedHardwareConfigurationPage));
                }

                config.Add(typeof(Lantedor.AccessControl.Extensions.SMC.UI.SmcUiContainerConnectivitySettings));
                return config;
            }
        }

        /// <summary>
        /// Computes the password to send to Synergis IX when starting an intrusion point group
        /// </summary>
        /// <param name="roleGuid">The intrusion point group's trusted role guid</param>
        /// <returns>The derived password</returns>
        public string CreateSynergisIXPassword(Guid roleGuid)
        {
            // The salt is the UTF-8 bytes of the role GUID in its default hyphenated form followed
            // by the username. The same password, role and username therefore always derive the
            // same string.
            string seed = $"{roleGuid}{Username}";
            var salt = Encoding.UTF8.GetBytes(seed);

            return HashPassword(Password, salt);
        }

        private static string HashPassword(string password, byte[] salt)
        {
            // This Rfc2898DeriveBytes constructor runs PBKDF2 with HMAC-SHA1. The salt here is at
            // least 36 bytes, well above the 8-byte minimum the class enforces.
            const int PBKDF2_ITERATIONS = 10000;

            using (var hashGenerator = new Rfc2898DeriveBytes(password, salt, PBKDF2_ITERATIONS))
            {
                // 20 derived bytes encode to 28 Base64 characters: 7 groups of 4, with the last
                // group ending in one '=' pad.
                return Convert.ToBase64String(hashGenerator.GetBytes(20));
            }
        }

        /// <summary>
        /// Subtypes 2 and 3 share the long model name and differ only in their short forms. Subtype
        /// 1 returns the same appliance text whatever longForm is.
        /// </summary>
        public static string GetModel(string serial, byte subType, bool longForm = false)
        {
            switch (subType)
            {
                case 0:
                    return longForm ? ModelLongForm : OldModelNameShortForm;
                case 1:
                    return "Synergis appliance";
                case 2:
                    return longForm ? CloudLinkModelLongForm : ModelShortForm;
                case 3:
                    return longForm ? CloudLinkModelLongForm : "DEV";
                default:
                    break;
            }

            return "?SCL";
        }

        /// <summary>
        /// Returns the same strings as GetModel with longForm false. GetName and the constructor
        /// build nicknames from it.
        /// </summary>
        public static string GetNamePrefix(string serial, byte subType)
        {
            switch (subType)
            {
                case 0:
                    return OldModelNameShortForm;
                case 1:
                    return "Synergis appliance";
                case 2:
                    return ModelShortForm;
                case 3:
                    return "DEV";
                default:
                    break;
            }

            return "?SCL";
        }

        /// <summary>
        /// The serial is appended with no separator, except for appliances. For example, subtype 0
        /// with serial "A1" gives "SMCA1", while subtype 1 gives the appliance prefix alone.
        /// </summary>
        public static string GetName(string serial, byte subType)
        {
            var prefix = GetNamePrefix(serial, subType);

            if (subType == 1)
                return prefix;
            else
                return prefix + serial;
        }

        [XmlIgnore]
        public string UniqueID
        {
            get
            {
                // The "SMC@" prefix is used for every subtype, so the id depends only on the
                // serial.
                return "SMC@" + m_serial;
            }
        }

        [XmlIgnore]
        public int ControlPort
        {
            get
            {
                // No Data
                if (string.IsNullOrEmpty(this.RequestBase))
                {
                    // With no request base, 0 stands for an unknown port.
                    return 0;
                }

                // Parse to URL / URI
                var uri = new Uri(this.RequestBase);
                return uri.Port;
            }
            set { } // Should no longer be used.
        }

        /// <summary>
        /// Obtain a connection information for this SMC
        /// </summary>
        /// <param name="extraInfo">Additional information such as ip address and login information</param>
        /// <returns>a connection information entity that describes how to connect with this SMC</returns>
        public IUnitConnectionInfo GetConnectionInfo(ConnectionInfoOutOfDescriptor extraInfo)
        {
            // take values from the descriptor if no extra info is given in arguments
            if (extraInfo?.IPAddress == null && this.IPAddress == null)
            {
                // The constructor overload without an address is used only when neither the
                // argument nor the descriptor supplies one. Each other field independently prefers
                // the non-null value from extraInfo.
                return new SMCConnectionInfo(
                                extraInfo?.Username ?? this.Username,
                                extraInfo?.Password ?? this.Password,
                                this.RequestBase,
                                this.IgnoreProxy);
            }
            else
            {
                // Passing null extraInfo, as ToString does, uses the descriptor's own address and
                // credentials.
                return new SMCConnectionInfo(
                                extraInfo?.IPAddress ?? this.IPAddress,
                                extraInfo?.Username ?? this.Username,
                                extraInfo?.Password ?? this.Password,
                                this.RequestBase,
                                this.IgnoreProxy);
            }
        }

        static private Lantedor.Diagnostics.Logging.ILogger Logger = Lantedor.Diagnostics.Logging.GlobalLogManager.GetClassLogger(typeof(SMCDescriptor));
        /// <summary>
        /// Fetches the current serial over HTTP and returns a clone carrying it; the current
        /// instance is not modified. Server validation passes when the platform reports no TLS
        /// errors, or when the presented certificate's raw bytes equal the stored certificate's
        /// bytes.
        /// </summary>
        async Task<IDeviceExtensionDescriptor> ICanAcquireDescriptorFromUnitConnectionInfo.GetDescriptorAsync(IUnitConnectionInfo connectionInfo)
        {
            if (connectionInfo is SMCConnectionInfo smcConnectionInfo)
            {
                var request = WebRequest.CreateHttp(smcConnectionInfo.RequestBase + "/Controller/Serial");
                // Decoded once before the callback is attached, so each validation compares
                // against the same bytes without parsing CertificateID again.
                var unitCertificate = this.Certificate;
                request.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) =>
                    sslPolicyErrors == System.Net.Security.SslPolicyErrors.None ||
                    (unitCertificate != null && certificate != null && unitCertificate.RawData.SequenceEqual(certificate.GetRawCertData()));
                // 10 seconds, expressed as 10000 milliseconds.
                request.Timeout = (int)TimeSpan.FromSeconds(10).TotalMilliseconds;
                try
                {
                    using (var httpResponse = await request.GetResponseAsync())
                    {
                        string recentSerialNumber = null;
                        using (var responseStream = httpResponse.GetResponseStream())
                        {
                            // The whole response body becomes the serial as is, with no trimming,
                            // so any trailing whitespace is kept.
                            recentSerialNumber = new StreamReader(responseStream, Encoding.UTF8).ReadToEnd();
                        }
                        // Assigning SerialNumber on the clone also recomputes its Nickname from
                        // the new serial.
                        var updatedDescriptor = this.Clone() as SMCDescriptor;
                        updatedDescriptor.SerialNumber = recentSerialNumber;
                        return updatedDescriptor;
                    }
                }
                catch (WebException webEx)
                {
                    // A socket error nested inside an IOException gets an extra warning log. Every
                    // WebException is then rethrown as a UnitEnrollmentException carrying its
                    // message, while other exception types propagate unchanged.
                    if (webEx.InnerException is IOException && webEx.InnerException.InnerException is System.Net.Sockets.SocketException)
                    {
                        Logger.Warning?.Trace(webEx.InnerException.InnerException, "Possible Firewall or TLS issue prevents connecting to unit : {0}", smcConnectionInfo.RequestBase);
                    }

                    throw new UnitEnrollmentException(UnitErrorCode.UnitOperationFailed, webEx.Message);
                }
            } 
            else
            {
                throw new ArgumentException("Invalid connection info", nameof(connectionInfo));
            }
        }

        public object Clone()
        {
            // Uses CopyTo, so fields CopyTo skips, such as IPAddress, take the parameterless
            // constructor's values in the copy.
            var oDesc = new SMCDescriptor();

            this.CopyTo(oDesc);

            return oDesc;
        }

        /// <summary>
        /// On an XML error, retries once after renaming CloudLinkInput, CloudLinkOutput and
        /// CloudLinkReader elements to Input, Output and Reader. Start tags match only when
        /// followed by a space, that is, when they carry attributes. A failure on the retry
        /// propagates.
        /// </summary>
        private static T ParseXml<T>(XmlSerializer ser, string s) where T: class
        {
            try
            {
                var textReader = new StringReader(s);
                return ser.Deserialize(textReader) as T;
            }
            catch (InvalidOperationException ex) when (ex.Message.Contains("There is an error in XML"))
            {
                s = s.Replace("<CloudLinkInput ", "<Input ").Replace("</CloudLinkInput>", "</Input>")
                    .Replace("<CloudLinkOutput ", "<Output ").Replace("</CloudLinkOutput>", "</Output>")
                    .Replace("<CloudLinkReader ", "<Reader ").Replace("</CloudLinkReader>", "</Reader>");
                var textReader = new StringReader(s);
                return ser.Deserialize(textReader) as T;
            }
        }

        [XmlIgnore]
        public string XmlData
        {
            get
            {
                var textWriter = new StringWriter();
                // Writes every public read/write property not marked XmlIgnore, including
                // SupportsElevatorControl and the custom field lists.
                s_serializer.Serialize(textWriter, this);
                return textWriter.ToString();
            }
            set
            {
                // Null or empty input leaves the object untouched. Otherwise the parsed instance
                // is copied in. IPAddress survives, while Username, Password and Nickname take the
                // parsed instance's values.
                if (!string.IsNullOrEmpty(value))
                {
                    var other = ParseXml<SMCDescriptor>(s_serializer, value);
                    other?.CopyTo(this);
                }
            }
        }

        /// <summary>
        /// Any exception yields false and null. Null or empty input yields true with a default
        /// descriptor, because the XmlData setter ignores it.
        /// </summary>
        public static bool TryParseXmlData(string XmlData, out SMCDescriptor result)
        {
            try
            {
                result = new SMCDescriptor() { XmlData = XmlData };
                return true;
            }
            catch
            {
                result = null;
                return false;
            }
        }

        #region Public properties

        /// <summary>
        /// When false, IsSupported reports ProduceOnlineEntryDetectionEvents as unsupported.
        /// </summary>
        [XmlElement(ElementName = "MixedMode")]
        [BooleanAudit("6A3A4F9D-5B92-4D92-8FA6-1C90093E2ABB", 10954, 786, 795)]
        public bool MixedMode { get; set; }

        [XmlElement(ElementName = "SerialNumber")]
        public string SerialNumber
        {
            get
            {
                return m_serial;
            }
            set
            {
                m_serial = value;
                // Whichever of serial and subtype is deserialized last, the final nickname
                // reflects both values.
                NameDependencyChanged();
            }
        }

        private void NameDependencyChanged()
        {
            Nickname = GetName(m_serial, m_extensionSubtype);
        }

        [XmlIgnore]
        public bool SerialNumberIsEmpty
        {
            get
            {
                // True for null, empty, or the all-zero default serial.
                return
                    (SerialNumber == DEFAULT_SERIAL) ||
                    (string.IsNullOrEmpty(SerialNumber));
            }
        }

        [XmlElement(ElementName = "DiscoveryPort")]
        public int DiscoveryPort { get; set; }

        [XmlElement(ElementName = "UseDHCP")]
        [BooleanAudit("FD15E4D6-6C7E-44D4-B70A-D84BD43710AC", 10090, 795, 786)]
        public bool IsDHCP { get; set; }

        /// <summary>
        /// Derived from serial and subtype, but still settable. Any later change to either of those
        /// overwrites a custom value.
        /// </summary>
        [XmlIgnore]
        public string Nickname { get; set; }

        public string FirmwareVersion { get; set; }

        public SecurityProtocol SecurityProtocol { get; set; }

        public string PlatformVersion { get; set; }

        public void CopyTo(SMCDescriptor oDesc)
        {
            // Subtype is assigned first, which recomputes the target's Nickname from its old
            // serial. The serial is then written to the field directly, skipping the setter, and
            // Nickname is copied explicitly, so the target ends with the source's nickname.
            // IPAddress is not copied.
            oDesc.ExtensionSubType = this.ExtensionSubType;
            oDesc.m_serial = this.m_serial;
            oDesc.Nickname = this.Nickname;
            oDesc.RequestBase = this.RequestBase;
            oDesc.DiscoveryPort = this.DiscoveryPort;
            oDesc.Username = this.Username;
            oDesc.Password = this.Password;
            oDesc.FirmwareVersion = this.FirmwareVersion;
            oDesc.CertificateID = this.CertificateID;
            oDesc.IsDHCP = this.IsDHCP;
            oDesc.MixedMode = this.MixedMode;
            oDesc.IgnoreProxy = this.IgnoreProxy;
            // Both lists are copied by reference, so source and target share them and changes
            // through either are visible to both.
            oDesc.CustomFields = this.CustomFields;
            oDesc.CustomFieldsToSync = this.CustomFieldsToSync;
            oDesc.InterfaceUpdateRequired = this.InterfaceUpdateRequired;
            oDesc.PlatformVersion = this.PlatformVersion;
            oDesc.SecurityProtocol = this.SecurityProtocol;

            // Builds a new set from the source's capabilities, so the target's set is not the same
            // instance as the source's.
            oDesc.m_supportedFeatures = ImmutableHashSet.CreateRange(m_supportedFeatures);
        }

        [XmlElement(ElementName = "ExtensionSubType")]
        public byte ExtensionSubType
        {
            get { return m_extensionSubtype; }
            set
            {
                m_extensionSubtype = value;
                NameDependencyChanged();
            }
        }

        public IUnitConnectionInfo ExtractConnectionInfoFromUnitInfo(AddUnitInfo unitInfo)
        {
            var addUnitInfo = unitInfo as SMCAddUnitInfo;
            // If the argument is not SMCAddUnitInfo and the assertion does not stop execution, the
            // member accesses below throw NullReferenceException.
            System.Diagnostics.Trace.Assert(addUnitInfo != null, "AddUnitInfo is not an SMC Unit Info");
            return new SMCConnectionInfo(
                                addUnitInfo.UnitEndpoint.Address,
                                addUnitInfo.Username,
                                addUnitInfo.Password,
                                addUnitInfo.RequestBase,
                                addUnitInfo.BypassWebProxy);
        }
        
        public bool InterfaceUpdateRequired { get; set; }

        [XmlIgnore]
        public string Model
        {
            get
            {
                return GetModel(SerialNumber, ExtensionSubType, true);
            }
        }

        [XmlIgnore]
        public string PhysicalAddress // Required by the IDeviceExtensionDescriptor
        {
            get { return SerialNumber; }
        }

        /// <summary>
        /// Both monitoring flags are constant true for every subtype.
        /// </summary>
        public bool MonitorACFailed => true;

        public bool MonitorBatFailed => true;

        #endregion

        public override string ToString()
        {
            if (string.IsNullOrEmpty(SerialNumber))
            {
                return this.ExtensionName;
            }

            // Null extraInfo makes the connection info fall back to the descriptor's own address
            // and credentials.
            var conn = this.GetConnectionInfo(null);

            return this.ExtensionName + "#" + this.SerialNumber + " @ " + conn.ToString();
        }

        public override bool Equals(object obj)
        {
            // Two descriptors are equal when their serial strings are equal, regardless of every
            // other field. This matches GetHashCode, which hashes only the serial.
            return obj is SMCDescriptor descriptor
                ? SerialNumber == descriptor.SerialNumber
                : base.Equals(obj);
        }

        /// <summary>
        /// The serial must be non-null when hashing, because GetHashCode is called on the string
        /// itself.
        /// </summary>
        public override int GetHashCode() => m_serial.GetHashCode();

        /// <summary>
        /// False only for the appliance subtype 1.
        /// </summary>
        public bool CanChangePassword => m_extensionSubtype != 1;

        /// <summary>
        /// Checks if this unit has default username and password
        /// </summary>
        /// <returns>true if this unit has default username and password, false otherwise</returns>
        public bool IsUsingDefaultUsernameAndPassword(string username, string password) =>
            DEFAULT_USERNAME.Equals(username, StringComparison.InvariantCulture) && DEFAULT_PASSWORD.Equals(password, StringComparison.InvariantCulture);

        /// <summary>
        /// The only writer of m_supportedFeatures. Because this is a public read/write property,
        /// the flag survives an XmlData round trip.
        /// </summary>
        public bool SupportsElevatorControl
        {
            get => m_supportedFeatures.Contains(UnitCapabilities.ElevatorControl.IdCapability);
            set
            {
                if (value)
                {
                    m_supportedFeatures = m_supportedFeatures.Add(UnitCapabilities.ElevatorControl.IdCapability);
                }
                else
                {
                    m_supportedFeatures = m_supportedFeatures.Remove(UnitCapabilities.ElevatorControl.IdCapability);
                }
            }
        }


        public List<CustomFieldDefinition> CustomFields { get; set; }

        public List<CustomFieldDefinition> CustomFieldsToSync { get; set; }

        [XmlIgnore]
        public IEnumerable<CustomFieldDefinition> RequestedCustomFields => this.CustomFields;

        /// <summary>
        /// details stays null for the elevator answers and for the mixed-mode refusal. It is filled
        /// only when a minimum version is known.
        /// </summary>
        public bool IsSupported(UnitCapabilityRequest capability, out IUnitCapabilityResponse details)
        {
            details = null;

            Version thisVersion;
            ExtensionCapabilityNotSupportedInVersionDetails failedTalrorixCapability;
            // When the Talrorix table knows the capability, its answer is final and the elevator
            // and mixed-mode checks below are skipped. Otherwise thisVersion still carries the
            // parsed firmware version into the comparison at the end.
            if (TalrorixCapabilities.TryGetIsSupported(FirmwareVersion, capability, out bool result, out thisVersion, out failedTalrorixCapability))
            {
                if (!result)
                {
                    if (failedTalrorixCapability != null)
                    {
                        details = new ExtensionCapabilityNotSupportedInVersion(failedTalrorixCapability.MinVersion, thisVersion);
                    }
                }
                return result;

            }

            // Both elevator capabilities are answered by the declared flag alone, ignoring
            // firmware version.
            if (capability.Equals(UnitCapabilities.ElevatorUnlockSchedules))
            {
                return SupportsElevatorControl;
            }
            if (capability.Equals(UnitCapabilities.ElevatorControl))
            {
                return SupportsElevatorControl;
            }

            // In mixed mode this capability is not settled here and falls through to the version
            // comparison below.
            if (capability.Equals(UnitCapabilities.ProduceOnlineEntryDetectionEvents))
            {
                if (!MixedMode)
                {
                    return false;
                }
            }

            // Any capability that neither the Talrorix table nor the checks above settle is
            // compared with version 9999.9999, so in practice it is reported as unsupported, with
            // a details object naming both versions.
            var versionWeStartedSupportingIt = new Version(9999, 9999);
            result = thisVersion >= versionWeStartedSupportingIt;
            if (!result)
            {
                details = new ExtensionCapabilityNotSupportedInVersion(versionWeStartedSupportingIt, thisVersion);
            }

            return result;
        }

        /// <summary>
        /// Carries the required and actual versions so callers can show a localized explanation of
        /// a refused capability.
        /// </summary>
        public class ExtensionCapabilityNotSupportedInVersion : IUnitCapabilityResponse
        {
            private readonly Version m_minVersion;
            private readonly Version m_thisVersion;

            public ExtensionCapabilityNotSupportedInVersion(Version minVersion, Version thisVersion)
            {
                m_minVersion = minVersion;
                m_thisVersion = thisVersion;
            }

            public string ReadableDescription
            {
                get
                {
                    // Text has the form "prefix (current version text - minimum version text)",
                    // and each part comes from a localized resource string.
                    var prefix = TLanguage.GetString(10123);
                    var thisVersionIs = string.Format(TLanguage.GetString(261), m_thisVersion);
                    var minVersionToBeSupported = string.Format(TLanguage.GetString(10124), m_minVersion);
                    return prefix + " (" + thisVersionIs + " - " + minVersionToBeSupported + ")";
                }
            }
        }
        /// <summary>
        /// Null XML produces a blank descriptor of the matching kind. Otherwise the interface
        /// checks run in the order IReader, IOutput, IInput, so a type implementing more than one
        /// takes the first match. An unmatched type gives null after raising attention.
        /// </summary>
        public IDevice BuildDeviceFromXml(string xml, Type deviceType)
        {
            IDevice newDevice = null;
            IDeviceSpecificXMLFormatter pDeviceSpecificXMLFormatter = null;

            if (xml == null)
            {
                return CreateEmptyDevice(deviceType);
            }
            else
            {
                if (typeof(IReader).IsAssignableFrom(deviceType))
                {
                    // A new serializer is built on every call, unlike the shared one used for the
                    // unit descriptor.
                    newDevice = ParseXml<IReader>(new XmlSerializer(typeof(SMCReaderDescriptor)), xml);
                }
                else if (typeof(IOutput).IsAssignableFrom(deviceType))
                {
                    newDevice = ParseXml<IOutput>(new XmlSerializer(typeof(SMCOutputDescriptor)), xml);
                }
                else if (typeof(IInput).IsAssignableFrom(deviceType))
                {
                    newDevice = ParseXml<IInput>(new XmlSerializer(typeof(SMCInputDescriptor)), xml);
                }
                else
                {// unhandled
                    Developer.RaiseAttentionWithContext(deviceType, "A new type of IDevice?");
                }

                pDeviceSpecificXMLFormatter = newDevice as IDeviceSpecificXMLFormatter;
            }

            if (pDeviceSpecificXMLFormatter != null && xml != null)
            {
                // Devices that format their own XML get the same text applied again through their
                // XmlData setter, after the serializer pass.
                pDeviceSpecificXMLFormatter.XmlData = xml;
            }

            return newDevice;
        }

        /// <summary>
        /// Merges discovery information with the current SMC descriptor.
        /// </summary>
        /// <param name="fromDiscovery">Unit descriptor from discovery.</param>
        /// <returns>New unit descriptor.</returns>
        public IDeviceExtensionDescriptor MergeDiscoveryInformation(IDeviceExtensionDescriptor fromDiscovery)
        {
            // Only RequestBase is merged; all other fields come from the current descriptor.
            // fromDiscovery must be an SMCDescriptor, and this RequestBase must be an absolute
            // URL, because the parse below is outside the try.
            SMCDescriptor newSmcDescriptor = this.Clone() as SMCDescriptor;

            bool requestBaseIsIp = true;
            Uri uri = new Uri(this.RequestBase);
            try
            {
                Uri newUri = new Uri((fromDiscovery as SMCDescriptor).RequestBase);
                if (newUri.HostNameType == UriHostNameType.IPv4 || newUri.HostNameType == UriHostNameType.IPv6)
                {
                    if (uri.HostNameType == UriHostNameType.Dns)
                    {
                        try
                        {
                            // Blocking DNS lookup. The existing host name is kept only when one of
                            // its resolved addresses equals the discovered IP.
                            IPHostEntry hostEntry = Dns.GetHostEntry(uri.DnsSafeHost);
                            var newAddress = IPAddress.Parse(newUri.Host);
                            var found = hostEntry.AddressList.FirstOrDefault(resolvingAddress => resolvingAddress.Equals(newAddress));
                            if (found != null)
                            {
                                // the request base is already by DNS name
                                requestBaseIsIp = false;
                            }
                        }
                        catch (System.Net.Sockets.SocketException)
                        {
                            // ignore socket exception
                        }
                    }
                }
            }
            catch
            {
                // parsing failed, use the IP as request base
            }

            if (requestBaseIsIp)
            {
                // replace the host name and port from the existing request base to the new IP+dynamic port from discovery
                UriBuilder requestBaseFromDiscovery = new UriBuilder((fromDiscovery as SMCDescriptor).RequestBase);
                requestBaseFromDiscovery.Scheme = uri.Scheme;
                requestBaseFromDiscovery.Port = uri.Port;
                requestBaseFromDiscovery.Path = uri.AbsolutePath;
                if (newSmcDescriptor != null)
                {
                    newSmcDescriptor.RequestBase = requestBaseFromDiscovery.Uri.ToString();
                }
            }

            return newSmcDescriptor;
        }

        /// <summary>
        /// To build and empty device.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <returns>The device.</returns>
        private static IDevice CreateEmptyDevice(Type deviceType)
        {
            if (typeof(IReader).IsAssignableFrom(deviceType))
            {
                return new SMCReaderDescriptor();
            }
            else if (typeof(IOutput).IsAssignableFrom(deviceType))
            {
                return new SMCOutputDescriptor();
            }
            else if (typeof(IInput).IsAssignableFrom(deviceType))
            {
                return new SMCInputDescriptor();
            }
            else
            {
                // unhandled
                Developer.RaiseAttentionWithContext(deviceType, "A new type of IDevice?");
            }
            return null;
        }

        /// <summary>
        /// Builds an X509 certificate from the raw, Base64 encoded string.
        /// This private method catches all exceptions and returns null on failure.
        /// </summary>
        /// <param name="certificateRawDataString"></param>
        /// <returns></returns>
        private static X509Certificate2 GetCertificateFromFullRawDataString(string certificateRawDataString)
        {
            if (string.IsNullOrWhiteSpace(certificateRawDataString))
                return null;

            try
            {
                var cert = new X509Certificate2(Convert.FromBase64String(certificateRawDataString));
                var _ = cert.Thumbprint; // Access Thumbprint to test the validity of the certificate
                return cert;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Members after the first are numbered implicitly, 1 through 9, so inserting a member
        /// shifts the values of all those after it.
        /// </summary>
        public enum SMCErrorCodes
        {
            SMC_ERROR_NONE = 0,
            SMC_ERROR_UNSPECIFIED,
            SMC_ERROR_ALREADYCONNECTED,
            SMC_ERROR_INVALIDPARAMS,
            SMC_ERROR_UNABLETOCONNECT,
            SMC_ERROR_LOGINFAILURE,
            SMC_ERROR_DHCP_BUT_CANNOT_DISCOVER,
            SMC_ERROR_INVALID_LICENSE,
            SMC_ERROR_CONNECTION_REFUSED,
            SMC_ERROR_DEFAULT_PASSWORD_REFUSED
        };
    }
}
