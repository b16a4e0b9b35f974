using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>Represents a VertX CfgFile configuration file.</summary>
    public sealed class CfgFile : ConfigurationFileBase
    {
        #region Overrides

        /// <summary>
        /// Gets the remote folder.
        /// </summary>
        /// <value>The remote folder.</value>
        public override string RemoteFolder => "/mnt/flash";

        /// <summary>
        /// Gets the filename.
        /// </summary>
        /// <value>The filename.</value>
        public override string Filename => "CfgFile";

        /// <summary>
        /// Gets the type of the configuration file.
        /// </summary>
        /// <value>The type of the configuration file.</value>
        public override ConfigurationFile ConfigurationFileType => ConfigurationFile.CfgFile;

        /// <summary>Gets a value indicating whether this instance is valid.</summary>
        /// <value>true if this instance is valid, false otherwise.</value>
        public override bool IsValid => m_lstFileLocations.Count > 0;

        #endregion

        #region Members

        /// <summary>
        /// Filled only by Analyze, which clears it before each pass, so a retrieve replaces
        /// earlier entries and the owner entry appears once.
        /// </summary>
        private readonly Collection<FileLocation> m_lstFileLocations = new Collection<FileLocation>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets the table mapping the file ids found in CfgFile to their <see cref="ConfigurationFile"/>.
        /// </summary>
        /// <value>The table of configuration files.</value>
        public static Hashtable HashTableConfigFiles { get; }

        /// <summary>
        /// Gets the <see cref="CfgFile.FileLocation" /> with the specified e file.
        /// </summary>
        /// <value>The <see cref="CfgFile.FileLocation" />.</value>
        /// <param name="eFile">The e file.</param>
        /// <returns>The object value at the specified key.</returns>
        public FileLocation this[ConfigurationFile eFile]
        {
            // Returns null when the file id was never listed; if duplicates exist the first one
            // added wins.
            get { return m_lstFileLocations.FirstOrDefault(i => i.ConfigurationFileType == eFile); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the static members of the <see cref="CfgFile"/> class.
        /// </summary>
        static CfgFile()
        {
            // Keys are lower case because FileLocation lowers the id before lookup, so "Access"
            // and "ACCESS" both map to Access. An id missing here makes its line invalid and it is
            // dropped.
            HashTableConfigFiles = new Hashtable
            {
                { "ident", ConfigurationFile.Ident },
                { "access", ConfigurationFile.Access },
                { "newident", ConfigurationFile.NewIdent },
                { "newaccess", ConfigurationFile.NewAccess },
                { "accesslvls", ConfigurationFile.AccessGroups },
                { "cardsets", ConfigurationFile.CardSets },
                { "commcfg", ConfigurationFile.CommCfg },
                { "commhosts", ConfigurationFile.CommHosts },
                { "doorgroups", ConfigurationFile.DoorGroups },
                { "elevator", ConfigurationFile.Elevator },
                { "eventlog", ConfigurationFile.EventLog },
                { "eventmsg", ConfigurationFile.EventMsg },
                { "fmts", ConfigurationFile.Fmts },
                { "heartbeat", ConfigurationFile.Heartbeat },
                { "hereiam", ConfigurationFile.HereIAm },
                { "holidays", ConfigurationFile.Holidays },
                { "interfaceboards", ConfigurationFile.InterfaceBoards },
                { "iolinkerrules", ConfigurationFile.IoLinkerRules },
                { "keypads", ConfigurationFile.Keypads },
                { "msgpriority", ConfigurationFile.MsgPriority },
                { "pinreaders", ConfigurationFile.PinReaders },
                { "readers", ConfigurationFile.Readers },
                { "schedules", ConfigurationFile.Schedules },
                { "owner", ConfigurationFile.Owner }
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CfgFile"/> class.
        /// </summary>
        /// <param name="oConfigManager">The o configuration manager.</param>
        public CfgFile(ConfigurationManagerBase oConfigManager) : base(oConfigManager) { }

        #endregion

        #region Methods

        /// <summary>Saves the configuration remotely.</summary>
        /// <param name="tasksToBeRestarted">Set of <see cref="GatewayTask"/> associated with this config file update.</param>
        /// <returns>true if it succeeds, false if it fails.</returns>
        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted)
        {
            // We don't want to overwrite the CfgFile, since VertX can work with Enterprise and Standard Edition
            return false;
        }

        /// <summary>
        /// Retrieves the configuration.
        /// </summary>
        /// <returns>true if the configuration was retrieved successfully; otherwise, false.</returns>
        public override bool RetrieveConfig()
        {
            // Bypasses the cache so the device's current copy is read, not a stale one.
            string sContent = ConfigManager.GetFileBypassingCache(RemoteFolder, Filename);
            // A missing or empty file reports failure and leaves the previously parsed locations
            // untouched.
            if (string.IsNullOrEmpty(sContent))
            {
                return false;
            }
            // The raw lines are kept alongside the parsed entries; the return value of Analyze is
            // ignored, so true only means content arrived.
            m_arrOriginalLines = ReadFile(sContent);
            Analyze(m_arrOriginalLines);
            return true;
        }

        /// <summary>
        /// Retrieves the configuration.
        /// </summary>
        /// <returns>true if the configuration was retrieved successfully; otherwise, false.</returns>
        public override async System.Threading.Tasks.Task<bool> RetrieveConfigAsync(CancellationToken token)
        {
            // Same rules as RetrieveConfig; cancellation surfaces from the awaited call as an
            // exception, not a false result.
            string sContent = await ConfigManager.GetFileBypassingCacheAsync(RemoteFolder, Filename, token);
            if (string.IsNullOrEmpty(sContent))
            {
                return false;
            }
            m_arrOriginalLines = ReadFile(sContent);
            Analyze(m_arrOriginalLines);
            return true;
        }

        /// <summary>
        /// Check if all entries ara found in the CfgFile file
        /// </summary>
        /// <returns>true if every expected entry was found; otherwise, false.</returns>
        public bool AllEntriesFound()
        {
            // Starts true so an enum holding only CfgFile and Unknown reports every entry found.
            bool bFoundInCfgFile = true;
            foreach (ConfigurationFile eConfigFile in Enum.GetValues(typeof(ConfigurationFile)))
            {
                // Reset per value; each enum member other than the two skipped must match at least
                // one parsed location.
                bFoundInCfgFile = false;
                if (eConfigFile == ConfigurationFile.CfgFile || eConfigFile == ConfigurationFile.Unknown)
                {
                    // These are not kept in CfgFile
                    bFoundInCfgFile = true;
                    continue;
                }
                // Linear scan per enum value; the list is small, so the quadratic cost is
                // negligible.
                foreach (FileLocation fileLocation in m_lstFileLocations)
                {
                    if (fileLocation.ConfigurationFileType == eConfigFile) { bFoundInCfgFile = true; break; }
                }
                // Stops at the first enum value with no location, so one missing file fails the
                // whole check.
                if (!bFoundInCfgFile) { return false; }
            }
            return bFoundInCfgFile;
        }

        /// <summary>
        /// Analyzes the lines retrieved in a CfgFile file
        /// </summary>
        /// <param name="aStrings">File Lines</param>
        /// <returns>true if the file is valid; otherwise, false.</returns>
        protected override bool Analyze(string[] aStrings)
        {
            // Cleared first so this file is never treated as changed; SaveConfig refuses to write
            // it anyway.
            IsDirty = false; // We don't want to overwrite the CfgFile, since VertX can work with Enterprise and Standard Edition
            // Null or empty input leaves the list as it was, does not add the owner entry, and
            // returns false.
            if (aStrings == null || aStrings.Length == 0) { return false; }
            m_lstFileLocations.Clear();
            foreach (string sLine in aStrings)
            {
                // Comment lines, blank lines and lines with an unknown id or bad parameter produce
                // an invalid location and are skipped.
                FileLocation oFile = new FileLocation(sLine);
                // Contains uses FileLocation.Equals, which compares FileId case-sensitively, so
                // "access" and "Access" would both be kept.
                if (oFile.IsValid && !m_lstFileLocations.Contains(oFile))
                {
                    m_lstFileLocations.Add(oFile);
                }
            }

            // Added unconditionally after parsing, so IsValid is true whenever any non-empty input
            // was analyzed, even with no valid lines.
            m_lstFileLocations.Add(new FileLocation("owner", "/mnt/data/config/owner")); // not kept within CfgFile
            return IsValid;
        }

        #endregion

        /// <summary>
        /// Represents a parsed file location entry inside <see cref="CfgFile" />
        /// </summary>
        public class FileLocation
        {
            #region Members

            /// <summary>
            /// Defaults to false; only set true when a line has two or three tokens and, if
            /// present, an integer third token.
            /// </summary>
            private readonly bool m_fIsValid;
            private readonly string m_sFileId;
            private string m_sFilePath;
            /// <summary>
            /// Stays CfgFile when the entry is invalid, so consumers must check IsValid before
            /// trusting the type.
            /// </summary>
            private readonly ConfigurationFile m_eConfigurationFile = ConfigurationFile.CfgFile;

            #endregion

            #region Properties

            /// <summary>
            /// Gets the file id.
            /// </summary>
            /// <value>The file id.</value>
            public string FileId => m_sFileId;

            /// <summary>
            /// Gets or sets the path of the file.
            /// </summary>
            /// <value>The file path.</value>
            public string FilePath
            {
                get { return m_sFilePath; }
                set { m_sFilePath = value; }
            }

            /// <summary>Gets or sets an optional parameter.</summary>
            /// <value>The parameter.</value>
            public int? Parameter { get; set; }

            /// <summary>Gets a value indicating whether this instance is valid.</summary>
            /// <value>true if this instance is valid, false otherwise.</value>
            public bool IsValid => m_fIsValid;

            /// <summary>Gets the type of the configuration file.</summary>
            /// <value>The type of the configuration file.</value>
            public ConfigurationFile ConfigurationFileType => m_eConfigurationFile;

            /// <summary>Gets the folder, including the trailing '/' character.</summary>
            /// <value>The folder or an empty string if the folder is not specified.</value>
            public string Folder
            {
                get
                {
                    // Uses the last '/', so "/mnt/data/config/owner" gives folder
                    // "/mnt/data/config/" with the slash kept. Throws if the path is null.
                    int iFolderDelimiter = m_sFilePath.LastIndexOf('/');
                    return iFolderDelimiter == -1 ? string.Empty : m_sFilePath.Substring(0, iFolderDelimiter + 1);
                }
            }

            /// <summary>Gets the name of the file.</summary>
            /// <value>The name of the file.</value>
            public string FileName
            {
                get
                {
                    int iFolderDelimiter = m_sFilePath.LastIndexOf('/');
                    // Everything after the last '/'; a path without '/' is returned whole, and a
                    // trailing '/' yields an empty name.
                    return iFolderDelimiter == -1 ? m_sFilePath : m_sFilePath.Substring(iFolderDelimiter + 1, m_sFilePath.Length - iFolderDelimiter - 1);
                }
            }

            #endregion

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="FileLocation" /> class.
            /// </summary>
            /// <param name="sLine">line string to be parsed.</param>
            public FileLocation(string sLine)
            {
                // Leading whitespace is ignored only for the comment check; the split below also
                // drops extra spaces. Tabs are not separators.
                if (!string.IsNullOrEmpty(sLine) && !sLine.TrimStart().StartsWith("#"))
                {
                    string[] elements = sLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // Exactly "id path" or "id path param"; any other token count leaves the entry
                    // invalid.
                    if (elements.Length == 2 || elements.Length == 3)
                    {
                        m_fIsValid = true;
                        m_sFileId = elements[0];
                        m_sFilePath = elements[1];
                        if (elements.Length == 3)
                        {
                            // A non-numeric third token invalidates the whole line rather than
                            // just dropping the parameter.
                            if (!int.TryParse(elements[2], out var param))
                            {
                                m_fIsValid = false;
                            }
                            else
                            {
                                Parameter = param;
                            }
                        }
                    }
                }
                if (m_fIsValid)
                {
                    // Only reached when valid, so m_sFileId is non-null here. ToLower uses the
                    // current culture.
                    object key = HashTableConfigFiles[m_sFileId.ToLower()];
                    if (key == null)
                    {
                        m_fIsValid = false;
                        return;
                    }
                    // An unrecognized id returns before this assignment, leaving the type at its
                    // CfgFile default.
                    m_eConfigurationFile = (ConfigurationFile)key;
                }
            }

            /// <summary>
            /// Initializes a new instace of the <see cref="FileLocation"/> class.
            /// </summary>
            /// <param name="fileId">The file id.</param>
            /// <param name="filePath">The file path.</param>
            public FileLocation(string fileId, string filePath)
            {
                // Used for entries not listed in the device file; throws if fileId is null.
                m_sFileId = fileId;
                m_sFilePath = filePath;
                // A known id leaves m_fIsValid false, since this constructor never sets it to
                // true, so these entries report invalid.
                object key = HashTableConfigFiles[m_sFileId.ToLower()];
                if (key == null)
                {
                    m_fIsValid = false;
                    return;
                }
                m_eConfigurationFile = (ConfigurationFile)key;
            }
            #endregion

            #region Operator Methods

            /// <summary>
            /// Serves as a hash function for a particular type.
            /// </summary>
            /// <returns>A hash code for the current <see cref="T:System.Object" />.</returns>
            public override int GetHashCode()
            {
                // Consistent with Equals, which also compares only FileId; the path and parameter
                // do not affect identity.
                return FileId.GetHashCode();
            }

            /// <summary>
            /// Determines whether the specified <see cref="T:System.Object" /> is equal to the current <see cref="T:System.Object" />.
            /// </summary>
            /// <param name="obj">The <see cref="T:System.Object" /> to compare with the current <see cref="T:System.Object" />.</param>
            /// <returns>
            ///   <c>true</c> if the specified <see cref="T:System.Object" /> is equal to the current <see cref="T:System.Object" />; otherwise, <c>false</c>.
            /// </returns>
            public override bool Equals(object obj)
            {
                FileLocation other = obj as FileLocation;
                if (ReferenceEquals(this, obj)) { return true; }
                // Case-sensitive FileId comparison; throws if this instance's FileId is null and
                // other is not.
                return other != null && other.FileId.Equals(FileId);
            }

            #endregion
        }
    }
}
