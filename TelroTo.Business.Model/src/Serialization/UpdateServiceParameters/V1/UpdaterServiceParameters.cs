/*
 * Turns a version 1 parameters document into plain properties. Each root child is read through a
 * forgiving Read helper, so a missing, self-closing or malformed value becomes a default instead
 * of an exception. Nested sections are handed to their own XElement constructors. DownloadSettings
 * and LogInformation are always created, even from a missing element. The other sections stay null
 * when their element is absent. The parameterless constructor sets none of this, so its sections
 * are null and its values are type defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TelroTo.Common;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V1
{
    /// <summary>
    /// Version 1 of the parameters file: the file has no SerializerVersion element, no certificate,
    /// enrollment or proxy values, and names the master by its identifier. It is only read; it is
    /// upgraded in memory and written back as version 2.
    /// </summary>
    public class UpdaterServiceParameters
    {
        public UpdaterServiceParameters()
        {
        }

        /// <summary>
        /// Reads the values from the document; a null document gives every default.
        /// </summary>
        public UpdaterServiceParameters(XDocument xDocument)
        {
            // A null document or a document without a root gives a null root. Every Read below
            // then returns its default, and the section constructors receive null.
            var root = xDocument?.Root;

            // bool.Parse is passed as a method group; text other than true or false, in any case,
            // makes Read return false.
            IsBackgroundCheckDisabled = Read(root, "IsBackgroundCheckDisabled", bool.Parse, false);
            ForceDisableBackgroundCheck = Read(root, "ForceDisableBackgroundCheck", bool.Parse, false);
            OverwriteLogSettings = Read(root, "OverwriteLogSettings", bool.Parse, false);
            IsLocalMachineOnly = Read(root, "IsLocalMachineOnly", bool.Parse, false);
            IsOfflineModeSupported = Read(root, "IsOfflineModeSupported", bool.Parse, false);
            IsTestUnit = Read(root, "IsTestUnit", bool.Parse, false);
            // The nullable type argument lets a missing or unparsable date stay null, so it is not
            // confused with DateTime.MinValue.
            LastOnlineCheck = Read<DateTime?>(root, "LastOnlineCheck", v => DateTime.Parse(v), null);
            Password = Read(root, "Password", v => v, null);
            UniqueIdentifier = Read(root, "UniqueIdentifier", v => v, null);
            DisableLicenseRefresh = Read(root, "DisableLicenseRefresh", bool.Parse, false);
            // Enum.Parse matches member names case-sensitively and also accepts a numeric string
            // such as "2", even when no member has that value. Any other text gives
            // SecurityCenterMode.None.
            CurrentSecurityCenterMode = Read(root, "CurrentSecurityCenterMode", v => (SecurityCenterMode)Enum.Parse(typeof(SecurityCenterMode), v), SecurityCenterMode.None);
            LatestSuccessfulLicenseRefresh = Read<DateTime?>(root, "LatestSuccessfulLicenseRefresh", v => DateTime.Parse(v), null);
            LastSubmittedLogs = Read<DateTime?>(root, "LastSubmittedLogs", v => DateTime.Parse(v), null);
            RetrySelfUpdateDelayMinutes = Read<int?>(root, "RetrySelfUpdateDelayMinutes", v => int.Parse(v), null);
            IsDatabaseAutomaticBackupDisabled = Read(root, "IsDatabaseAutomaticBackupDisabled", bool.Parse, false);

            // Built even when the element is missing, so these two sections are never null after
            // this constructor, and their own defaults apply.
            DownloadSettings = new DownloadSettings(root?.Element("DownloadSettings"));
            LogInformation = new LogInformation(root?.Element("LogInformation"));
            // The type pattern yields null for a missing element, so callers must check MasterGus
            // and the next three sections for null.
            MasterGus = root?.Element("MasterGus") is XElement master ? new MasterGus(master) : null;
            SystemIdInformation = root?.Element("SystemIdInformation") is XElement systemId ? new SystemIdInformation(systemId) : null;
            CollectionPolicyInformation = root?.Element("CollectionPolicyInformation") is XElement policy ? new CollectionPolicyInformation(policy) : null;
            GusServiceUserCredentials = root?.Element("GusServiceUserCredentials") is XElement credentials ? new GusServiceUserCredentials(credentials) : null;
            // A missing PeerConfigurations element gives an empty list. Peers whose Identifier is
            // null, empty or whitespace are dropped. Three entries with one blank identifier give
            // a list of two.
            PeerConfigurations = (root?.Element("PeerConfigurations")?.Elements("PeerConfiguration") ?? Enumerable.Empty<XElement>())
                .Select(x => new PeerConfiguration(x))
                .Where(x => !string.IsNullOrWhiteSpace(x.Identifier))
                .ToList();
        }

        public bool IsBackgroundCheckDisabled { get; set; }

        public bool ForceDisableBackgroundCheck { get; set; }

        public bool OverwriteLogSettings { get; set; }

        public bool IsLocalMachineOnly { get; set; }

        public bool IsOfflineModeSupported { get; set; }

        public bool IsTestUnit { get; set; }

        public DateTime? LastOnlineCheck { get; set; }

        public MasterGus MasterGus { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// The initialiser serves only the parameterless constructor; the document constructor
        /// always replaces the list.
        /// </summary>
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

        public DownloadSettings DownloadSettings { get; set; }

        public int? RetrySelfUpdateDelayMinutes { get; set; }

        /// <summary>
        /// Same forgiving lookup as in the section classes. The first matching child wins, null or
        /// self-closing elements give the default, and any parse exception is swallowed.
        /// </summary>
        private static T Read<T>(XElement xElement, string name, Func<string, T> parse, T defaultValue)
        {
            try
            {
                var element = xElement?.Elements(name).FirstOrDefault();
                return element == null || element.IsEmpty ? defaultValue : parse(element.Value);
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
