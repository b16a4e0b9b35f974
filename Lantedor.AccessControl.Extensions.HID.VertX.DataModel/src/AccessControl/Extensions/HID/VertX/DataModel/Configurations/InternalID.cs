using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// This class holds the InternalID of a gateway. The file's content doesn't change
    /// after having been initialized by the Access Control Configuration Application.
    /// </summary>
    public sealed class InternalID : ConfigurationFileBase
    {
        //+-----------------------------------------------------------------------------------------
        // | Variables
        //+-----------------------------------------------------------------------------------------
        #region Variables

        private string m_sFileContents = string.Empty;
        /// <summary>
        /// This value stays in place when the file has no APPVERS line.
        /// </summary>
        private string m_sAppVersion = "0.0.0.0";
        private ushort m_nInternalID;
        private bool m_fIsInternalIDValid;
        private bool m_fFileParsed;

        #endregion

        //+-----------------------------------------------------------------------------------------
        // | Public Properties
        //+-----------------------------------------------------------------------------------------
        #region Public Properties

        /// <summary>
        /// Get or set the ID of the unit. This how the server know that the particular unit is online.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">The InternalID file is corrupted</exception>
        public ushort Id
        {
            get
            {
                if (IsFileCorrupted)
                {
                    throw new System.InvalidOperationException("Cannot get the ID of the unit because its InternalID file is corrupted.");
                }
                return m_nInternalID;
            }
            set
            {
                if (IsFileCorrupted)
                {
                    throw new System.InvalidOperationException("Cannot set the ID of the unit because its InternalID file is corrupted.");
                }
                if (m_nInternalID != value)
                {
                    m_nInternalID = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// True if the InternalID file is corrupted, otherwise false
        /// </summary>
        public bool IsFileCorrupted
        {
            get { return !m_fFileParsed; }
        }

        // See description in base class
        public override ConfigurationFile ConfigurationFileType
        {
            get { return ConfigurationFile.InternalID; }
        }

        // See description in base class
        public override string RemoteFolder
        {
            get { return "/mnt/flash/"; }
        }

        // See description in base class
        public override string Filename
        {
            get { return "InternalID"; }
        }

        // See description in base class
        public override bool IsValid
        {
            // An ID that fails to parse still counts as valid once the file has been parsed, so
            // Normalize can repair it. Both flags are false only when no INTID line exists.
            get { return m_fFileParsed || m_fIsInternalIDValid; }
        }

        public string AppVersion
        {
            get
            {
                return m_sAppVersion;
            }
        }
        #endregion

        //+-----------------------------------------------------------------------------------------
        // | Constructor(s)
        //+-----------------------------------------------------------------------------------------
        #region Constructor(s)

        /// <summary>
        /// Create a new instance of a InternalID
        /// </summary>
        /// <param name="oConfigManager"></param>
        public InternalID(ConfigurationManagerBase oConfigManager) : base(oConfigManager) { }
        #endregion

        //+-----------------------------------------------------------------------------------------
        // | Public Methods
        //+-----------------------------------------------------------------------------------------
        #region Public Methods

        /// <summary>
        /// Retrieve the InternalID file and parse their contents.
        /// The method bypasses the GatewayProxy's cache and sends requests directly to the gateway.
        /// NB: Caching this one is dangerous because it can change when the board firmware is uploaded and it would split the units!
        /// </summary>
        /// <returns>true if the operation is successful, false otherwise</returns>
        public override bool RetrieveConfig()
        {
            // Reading through the cache could return an ID from before a firmware upload, per the
            // remarks above.
            string strValue = ConfigManager.GetFileBypassingCache(RemoteFolder, Filename);
            // An empty or missing file leaves the previous parse state untouched and returns
            // false.
            if (string.IsNullOrEmpty(strValue))
            {
                return false;
            }
            m_arrOriginalLines = ReadFile(strValue);
            // Analyze's result is ignored: the method returns true even for a file with no INTID
            // line. Callers must check IsValid or IsFileCorrupted.
            Analyze(m_arrOriginalLines);
            return true;
        }

        /// <summary>
        /// Retrieve the InternalID file asynchronously and parse its contents.
        /// The method bypasses the GatewayProxy's cache and sends requests directly to the gateway.
        /// NB: Caching this one is dangerous because it can change when the board firmware is uploaded and it would split the units!
        /// </summary>
        /// <returns>true if the operation is successful, false otherwise</returns>
        public override async Task<bool> RetrieveConfigAsync(CancellationToken token)
        {
            string strValue = await ConfigManager.GetFileBypassingCacheAsync(RemoteFolder, Filename, token, false);
            if (string.IsNullOrEmpty(strValue))
            {
                return false;
            }
            m_arrOriginalLines = ReadFile(strValue);
            Analyze(m_arrOriginalLines);
            return true;
        }

        // See description in base class
        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted)
        {
            // Saving this file is not allowed, it can and will not be changed by our applications.
            return false;
        }

        // See description in base class
        public override void Normalize()
        {
            // Only a file that has an INTID line but an unparseable value is repaired. A file with
            // no INTID line is left corrupted.
            if (m_fFileParsed && !m_fIsInternalIDValid)
            {
                // If a file was parsed and InternalID was wrong, we force it to '1'.
                m_fIsInternalIDValid = true;
                m_nInternalID = 1;
                IsDirty = true;
            }
        }

        public override string ToString()
        {
            // After parsing, the contents hold an "INTID={0}" placeholder, so the current ID is
            // substituted back in. Any other brace in the file would break string.Format.
            if (m_fFileParsed) { return string.Format(m_sFileContents, m_nInternalID); }
            return m_sFileContents;
        }

        #endregion

        //+-----------------------------------------------------------------------------------------
        // | Private Methods
        //+-----------------------------------------------------------------------------------------
        #region Private Methods

        // See description in base class
        protected override bool Analyze(string[] aStrings)
        {
            m_fFileParsed = false;
            m_fIsInternalIDValid = false;
            IsDirty = false;
            // Lines are rejoined with '\n' so the regex and ToString work on the whole file as a
            // single text.
            m_sFileContents = string.Join("\n", aStrings);
            if (string.IsNullOrEmpty(m_sFileContents))
            {
                OnTrace(string.Format("Unrecoverable error. InternalID has invalid content [{0}].", m_sFileContents));
            }

            // '.' does not match '\n', so the capture stops at the end of the INTID line. Only the
            // first match is read.
            Match matchInternalID = Regex.Match(m_sFileContents, "INTID=(.*)");
            if (matchInternalID.Success)
            {
                m_fFileParsed = true;
                // Replace affects every INTID line, but only the first one's value is kept.
                m_sFileContents = Regex.Replace(m_sFileContents, "INTID=(.*)", "INTID={0}");
                // A failed TryParse sets m_nInternalID to 0. Values outside 0–65535 or with
                // surrounding spaces fail, leaving the ID invalid.
                if (ushort.TryParse(matchInternalID.Groups[1].Value, out m_nInternalID))
                {
                    m_fIsInternalIDValid = true;
                }
            }

            // This runs on the templated text, which leaves APPVERS lines unchanged.
            Match matchAppVers = Regex.Match(m_sFileContents, "APPVERS=(.*)");
            if (matchAppVers.Success)
            {
                m_sAppVersion = matchAppVers.Groups[1].Value.Trim();
            }

            OnTrace(string.Format(" Board ID: {0}", m_nInternalID));
            OnTrace(string.Format(" Board Version: {0}", m_sAppVersion));

            // IsValid is false here only when no INTID line was found, so this branch never runs.
            // The unrecoverable case is reported solely through the return value.
            if (!IsValid && m_fFileParsed)
            {
                OnTrace("Unrecoverable error. InternalID cannot be found.");
            }
            return IsValid;
        }
        #endregion
    }
}
