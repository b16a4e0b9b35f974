using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using TelroTo.Common;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2
{
    /// <summary>
    /// Version 2 of the parameters file (TelroToParameters.xml). It is written by the XML
    /// serializer, and read element by element from the document, each missing or unreadable value
    /// falling back to its default, so that a partly damaged file still loads.
    /// </summary>
    [XmlRoot("UpdaterServiceParameters")]
    public class UpdaterServiceParameters
    {
        private readonly XElement _xElement;

        public UpdaterServiceParameters()
        {
        }

        /// <summary>
        /// Reads the values from the document; a null document gives every default.
        /// </summary>
        public UpdaterServiceParameters(XDocument xDocument)
        {
            _xElement = xDocument?.Root;

            SerializerVersion = GetValue("SerializerVersion", int.Parse, 2);
            CertificateThumbprint = GetValue("CertificateThumbprint", v => v, null);
            EnableCertificateGeneration = GetValue("EnableCertificateGeneration", bool.Parse, true);
            IsBackgroundCheckDisabled = GetValue("IsBackgroundCheckDisabled", bool.Parse, false);
            ForceDisableBackgroundCheck = GetValue("ForceDisableBackgroundCheck", bool.Parse, false);
            OverwriteLogSettings = GetValue("OverwriteLogSettings", bool.Parse, false);
            IsLocalMachineOnly = GetValue("IsLocalMachineOnly", bool.Parse, false);
            IsOfflineModeSupported = GetValue("IsOfflineModeSupported", bool.Parse, false);
            IsTestUnit = GetValue("IsTestUnit", bool.Parse, false);
            LastOnlineCheck = GetValue<DateTime?>("LastOnlineCheck", v => DateTime.Parse(v), null);
            Password = GetValue("Password", v => v, TelroTo.Common.Constants.GlobalConstants.GUS_DEFAULT_BLANK_PASSWORD_HASHED);
            UniqueIdentifier = GetValue("UniqueIdentifier", v => v, null);
            DisableLicenseRefresh = GetValue("DisableLicenseRefresh", bool.Parse, false);
            CurrentSecurityCenterMode = GetValue("CurrentSecurityCenterMode", v => (SecurityCenterMode)Enum.Parse(typeof(SecurityCenterMode), v), SecurityCenterMode.None);
            LatestSuccessfulLicenseRefresh = GetValue<DateTime?>("LatestSuccessfulLicenseRefresh", v => DateTime.Parse(v), null);
            LastSubmittedLogs = GetValue<DateTime?>("LastSubmittedLogs", v => DateTime.Parse(v), null);
            RetrySelfUpdateDelayMinutes = GetValue<int?>("RetrySelfUpdateDelayMinutes", v => int.Parse(v), null);
            IsDatabaseAutomaticBackupDisabled = GetValue("IsDatabaseAutomaticBackupDisabled", bool.Parse, false);
            EnrollmentState = GetValue("EnrollmentState", v => (SlaveEnrollmentState)Enum.Parse(typeof(SlaveEnrollmentState), v), SlaveEnrollmentState.None);

            // These two always exist: their own readers give the folder defaults.
            DownloadSettings = new DownloadSettings(Element("DownloadSettings"));
            LogInformation = new LogInformation(Element("LogInformation"));

            // These stay null when the file has none; the model then decides (for example the
            // collection policy is first asked, then stored).
            MasterGus = Element("MasterGus") is XElement master ? new MasterGus(master) : null;
            SystemIdInformation = Element("SystemIdInformation") is XElement systemId ? new SystemIdInformation(systemId) : null;
            CollectionPolicyInformation = Element("CollectionPolicyInformation") is XElement policy ? new CollectionPolicyInformation(policy) : null;
            GusServiceUserCredentials = Element("GusServiceUserCredentials") is XElement credentials ? new GusServiceUserCredentials(credentials) : null;
            WebProxy = Element("WebProxy") is XElement proxy ? new WebProxy(proxy) : null;

            // A peer without an identifier is dropped.
            PeerConfigurations = (Element("PeerConfigurations")?.Elements("PeerConfiguration") ?? Enumerable.Empty<XElement>())
                .Select(x => new PeerConfiguration(x))
                .Where(x => x.SuccessfullyDeserialized())
                .ToList();
        }

        public int SerializerVersion { get; set; }

        public string CertificateThumbprint { get; set; }

        public bool EnableCertificateGeneration { get; set; }

        public bool IsBackgroundCheckDisabled { get; set; }

        public bool ForceDisableBackgroundCheck { get; set; }

        public bool OverwriteLogSettings { get; set; }

        public bool IsLocalMachineOnly { get; set; }

        public bool IsOfflineModeSupported { get; set; }

        public bool IsTestUnit { get; set; }

        public DateTime? LastOnlineCheck { get; set; }

        public MasterGus MasterGus { get; set; }

        public string Password { get; set; }

        public List<PeerConfiguration> PeerConfigurations { get; set; } = new List<PeerConfiguration>();

        public string UniqueIdentifier { get; set; }

        public SystemIdInformation SystemIdInformation { get; set; }

        public bool DisableLicenseRefresh { get; set; }

        public SecurityCenterMode CurrentSecurityCenterMode { get; set; }

        public LogInformation LogInformation { get; set; }

        public DateTime? LatestSuccessfulLicenseRefresh { get; set; }

        public DateTime? LastSubmittedLogs { get; set; }

        public CollectionPolicyInformation CollectionPolicyInformation { get; set; }

        public bool IsDatabaseAutomaticBackupDisabled { get; set; }

        public GusServiceUserCredentials GusServiceUserCredentials { get; set; }

        public WebProxy WebProxy { get; set; }

        public SlaveEnrollmentState EnrollmentState { get; set; }

        public DownloadSettings DownloadSettings { get; set; }

        public int? RetrySelfUpdateDelayMinutes { get; set; }

        private XElement Element(string name)
        {
            return _xElement?.Elements(name).FirstOrDefault();
        }

        private T GetValue<T>(string name, Func<string, T> parse, T defaultValue)
        {
            try
            {
                var element = Element(name);
                // The serializer writes a null value as an empty or nil element.
                return element == null || element.IsEmpty ? defaultValue : parse(element.Value);
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
