using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// Class associated with a CommHosts.txt file.
    /// </summary>
    public sealed class CommHosts : ConfigurationFileBase
    {
        #region Constants

        /// <summary>
        /// Saving this file marks commtask for restart.
        /// </summary>
        private static readonly GatewayTask[] s_usedByTasks = { GatewayTask.CommTask };

        #endregion Constants

        #region Properties

        /// <summary>
        /// Gets the type of the configuration file.
        /// </summary>
        /// <value>The type of the configuration file.</value>
        public override ConfigurationFile ConfigurationFileType => ConfigurationFile.CommHosts;

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value><c>true</c> if this instance is valid, else <c>false</c>.</value>
        public override bool IsValid
        {
            get
            {
                // An empty host list is invalid, so a file of only comments fails Analyze.
                if (m_lstHosts.Count == 0) { return false; }
                foreach (Host host in m_lstHosts)
                {
                    if (!host.IsValid) { return false; }
                }
                return true;
            }
        }

        /// <summary>
        /// Gets the hosts.
        /// </summary>
        /// <value>List of hosts.</value>
        public List<Host> Hosts => m_lstHosts;

        #endregion Properties

        /// <summary>
        /// Hosts is returned by reference, so callers edit this list directly without setting
        /// IsDirty.
        /// </summary>
        private List<Host> m_lstHosts = new List<Host>();

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CommHosts"/> class.
        /// </summary>
        /// <param name="oMgr">The configuration manager to use.</param>
        public CommHosts(ConfigurationManagerBase oMgr)
            : base(oMgr)
        {
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Retrieves the configuration.
        /// </summary>
        /// <returns><c>true</c> if the configuration was retrieved successfully, <c>false</c> otherwise.</returns>
        public override bool RetrieveConfig()
        {
            // Empty content returns false and leaves the current host list in place.
            string content = ConfigManager.GetFileBypassingCache(RemoteFolder, Filename);
            if (string.IsNullOrEmpty(content)) { return false; }
            m_arrOriginalLines = ReadFile(content);
            Analyze(m_arrOriginalLines);
            return true;
        }

        /// <summary>
        /// Retrieves the config
        /// </summary>
        /// <returns><c>true</c> if the configuration was retrieved successfully, <c>false</c> otherwise.</returns>
        public override async System.Threading.Tasks.Task<bool> RetrieveConfigAsync(CancellationToken token)
        {
            // Same as RetrieveConfig; the Analyze result is ignored.
            var content = await ConfigManager.GetFileBypassingCacheAsync(RemoteFolder, Filename, token);
            if (string.IsNullOrEmpty(content))
            {
                return false;
            }
            m_arrOriginalLines = ReadFile(content);
            Analyze(m_arrOriginalLines);
            return true;
        }

        /// <summary>Saves the configuration remotely.</summary>
        /// <param name="tasksToBeRestarted">Set of <see cref="GatewayTask"/> associated with this config file update.</param>
        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted)
        {
            // Writes the hosts currently in memory, replacing the device file.
            bool bComplete = ConfigManager.SetFileBypassingCache(RemoteFolder, Filename, ToString());
            if (bComplete)
            {
                IsDirty = false;
                AddToListOfTaskToBeRestarted(tasksToBeRestarted, s_usedByTasks);
            }
            return bComplete && !IsDirty;
        }

        /// <summary>
        /// Determines whether the CommHosts file contains a single host that matches the provided one.
        /// </summary>
        /// <param name="oHost">The host to compare with</param>
        /// <returns><c>true</c> if the file holds only that host; otherwise, <c>false</c>.</returns>
        public bool ContainsSingleHost(Host oHost)
        {
            // Equals compares all fields, including the shared seed, so a changed seed counts as a
            // different host.
            return m_lstHosts.Count == 1 && m_lstHosts[0].Equals(oHost);
        }

        /// <summary>
        /// Outputs this object as VertX file format ready to be send remotely.
        /// </summary>
        /// <returns>The file content.</returns>
        public override string ToString()
        {
            StringBuilder oStringBuilder = new StringBuilder();
            // Column header written as comments so Analyze skips it on read-back.
            oStringBuilder.Append("# commtask connection file" + "\n" +
                                "#                                          IPAddress  CommChannel" + "\n" +
                                "# cmid WaitTime MaxPings Username Script (or Hostname)  (1-3) RFU SharedSeed" + "\n");
            foreach (Host host in m_lstHosts)
            {
                // Each host line uses Host.ToString; a null field produces adjacent spaces, which
                // parsing collapses.
                oStringBuilder.AppendFormat("{0}\n", host);
            }
            return oStringBuilder.ToString();
        }

        /// <summary>
        /// Gets the list of host names stored in this file.
        /// </summary>
        /// <returns>Comma separated list of host names</returns>
        public string GetHostNames()
        {
            // Handled apart so the trailing separator removal below never runs on an empty
            // builder.
            if (m_lstHosts.Count == 0) { return String.Empty; }
            if (m_lstHosts.Count == 1) { return m_lstHosts[0].HostName; }
            StringBuilder oHostList = new StringBuilder();
            foreach (Host host in m_lstHosts)
            {
                oHostList.AppendFormat("{0}, ", host.HostName);
            }
            // Removes the final ", " after the last name, e.g. "a, b, " becomes "a, b".
            oHostList.Remove(oHostList.Length - 2, 2);
            return oHostList.ToString();
        }
        #endregion Methods

        #region Protected Methods

        /// <summary>
        /// Analyzes the lines retrieved in a CommHosts file
        /// </summary>
        /// <param name="aStrings">File Lines</param>
        /// <returns><c>true</c> if the file is valid; otherwise, <c>false</c>.</returns>
        protected override bool Analyze(string[] aStrings)
        {
            // Cleared first so hosts from a previous retrieve never carry over.
            m_lstHosts.Clear();
            IsDirty = false;
            foreach (string strLine in aStrings)
            {
                if (strLine == null) { continue; }
                // Trimmed so indented comments are also skipped.
                string strLineWork = strLine.Trim();
                if (strLineWork.StartsWith("#")) { continue; }
                // Lines that fail to parse, including blank ones, are silently dropped.
                Host oHost = Host.Parse(strLineWork);
                if (oHost != null)
                {
                    m_lstHosts.Add(oHost);
                }
            }
            return IsValid;
        }

        #endregion Protected Methods

        /// <summary>
        /// This is the host class. It contains all the information associated with one host.
        /// </summary>
        public sealed class Host
        {
            #region Properties

            /// <summary>
            /// Gets or sets the cmd id.
            /// </summary>
            /// <value>The cmd id.</value>
            public int CmdId
            {
                get { return m_nCmdId; }
                set { m_nCmdId = value; }
            }

            /// <summary>
            /// Gets or sets the <see cref="Host"/> wait time.
            /// </summary>
            /// <value>The wait time.</value>
            public int WaitTime
            {
                get { return m_nWaitTime; }
                set { m_nWaitTime = value; }
            }

            /// <summary>
            /// Gets or sets the <see cref="Host"/> Max pings.
            /// </summary>
            /// <value>The max pings.</value>
            public int MaxPings
            {
                get { return m_nMaxPings; }
                set { m_nMaxPings = value; }
            }

            /// <summary>
            /// Gets or sets the <see cref="Host"/> username.
            /// </summary>
            /// <value>The username.</value>
            public string Username
            {
                get { return m_strUsername; }
                set { m_strUsername = value; }
            }

            /// <summary>
            /// Gets or sets the script.
            /// </summary>
            /// <value>The script.</value>
            public string Script
            {
                get { return m_strScript; }
                set { m_strScript = value; }
            }

            /// <summary>
            /// Gets or sets the name of the <see cref="Host"/>.
            /// </summary>
            /// <value>The name of the host.</value>
            public string HostName
            {
                // Never returns null so Equals and GetHashCode can use it safely.
                get { return m_strHostName ?? String.Empty; }
                set
                {
                    // Null becomes empty and whitespace is trimmed, so equal names compare equal
                    // regardless of padding.
                    m_strHostName = value ?? String.Empty;
                    m_strHostName = m_strHostName.Trim();
                }
            }

            /// <summary>
            /// Gets or sets the communication channel.
            /// </summary>
            /// <value>The communication channel.</value>
            public int CommChannel
            {
                get { return m_nCommChannel; }
                set { m_nCommChannel = value; }
            }

            /// <summary>
            /// Gets or sets the RFU.
            /// </summary>
            /// <value>The RFU.</value>
            public string RFU
            {
                get { return m_strRFU; }
                set { m_strRFU = value; }
            }

            /// <summary>
            /// Gets or sets the shared seed.
            /// </summary>
            /// <value>The shared seed.</value>
            public string SharedSeed
            {
                get { return m_sSharedSeed ?? String.Empty; }
                // Same normalization as HostName; the constructor bypasses it and may store null.
                set { m_sSharedSeed = value ?? String.Empty; m_sSharedSeed = m_sSharedSeed.Trim(); }
            }

            /// <summary>
            /// Gets a value indictating if the host record is valid
            /// </summary>
            public bool IsValid => true;

            #endregion Properties

            #region Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="Host"/> class.
            /// </summary>
            /// <param name="nCmdId">The cmd id.</param>
            /// <param name="nWaitTime">The wait time.</param>
            /// <param name="nMaxPings">The max pings.</param>
            /// <param name="strUsername">The username.</param>
            /// <param name="strScript">The script.</param>
            /// <param name="strHostName">The name of the host.</param>
            /// <param name="nCommChannel">The communication channel.</param>
            /// <param name="strRFU">The RFU.</param>
            /// <param name="sSharedSeed">The shared seed.</param>
            public Host(int nCmdId, int nWaitTime, int nMaxPings, string strUsername, string strScript,
                        string strHostName, int nCommChannel, string strRFU, string sSharedSeed)
            {
                m_nCmdId = nCmdId;
                m_nWaitTime = nWaitTime;
                m_nMaxPings = nMaxPings;
                m_strUsername = strUsername;
                m_strScript = strScript;
                m_strHostName = strHostName;
                m_nCommChannel = nCommChannel;
                m_strRFU = strRFU;
                m_sSharedSeed = sSharedSeed;
            }

            /// <summary>
            /// Parses the specified string into a <see cref="Host"/> class.
            /// </summary>
            /// <param name="str">The string formatted in the exact same method as a CommHosts, that contains 1 entry.</param>
            /// <returns>The parsed host, or null if the string is not a valid entry.</returns>
            public static Host Parse(string str)
            {
                // Spaces and tabs both separate fields; runs of them count as one.
                string[] strAInfo = str.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    // Eight fields are required and a ninth, the seed, is optional; tokens past
                    // nine are ignored.
                    if (strAInfo.Length >= 8)
                    {
                        // int.Parse throws on non-numeric or overflowing values; the catch below
                        // turns that into null.
                        int nCmdId = int.Parse(strAInfo[0]);
                        int nWaitTime = int.Parse(strAInfo[1]);
                        int nMaxPings = int.Parse(strAInfo[2]);
                        string strUsername = strAInfo[3];
                        string strScript = strAInfo[4];
                        string strHostName = strAInfo[5];
                        int nCommChannel = int.Parse(strAInfo[6]);
                        string strRFU = strAInfo[7];
                        string strSharedSeed = String.Empty;
                        if (strAInfo.Length > 8)
                        {
                            strSharedSeed = strAInfo[8] ?? String.Empty;
                        }
                        return new Host(
                            nCmdId,
                            nWaitTime,
                            nMaxPings,
                            strUsername,
                            strScript,
                            strHostName,
                            nCommChannel,
                            strRFU,
                            strSharedSeed);
                    }
                    return null;
                }
                catch
                {
                    return null;
                }
            }

            #endregion Constructor

            #region Override Methods

            /// <summary>
            /// Returns a <see cref="System.String" /> that represents this instance.
            /// </summary>
            /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
            public override string ToString()
            {
                // A null seed leaves a trailing space, which parsing ignores.
                return $"{m_nCmdId} {m_nWaitTime} {m_nMaxPings} {m_strUsername} {m_strScript} {m_strHostName} {m_nCommChannel} {m_strRFU} {m_sSharedSeed}";
            }

            /// <summary>
            /// Determines whether the specified <see cref="Host" /> is equal to this instance.
            /// </summary>
            /// <param name="obj">The <see cref="Host" /> to compare with the current instance.</param>
            /// <returns>
            ///   <c>true</c> if the specified <see cref="Host" /> is equal to this instance; otherwise, <c>false</c>.
            /// </returns>
            public override bool Equals(object obj)
            {
                Host oHost = obj as Host;
                if (oHost == null) { return false; }
                // Seed and name go through their properties so null and empty compare equal.
                return oHost.m_nCmdId == m_nCmdId &&
                       oHost.m_nWaitTime == m_nWaitTime &&
                       oHost.m_nMaxPings == m_nMaxPings &&
                       oHost.m_nCommChannel == m_nCommChannel &&
                       oHost.m_strUsername == m_strUsername &&
                       oHost.m_strScript == m_strScript &&
                       oHost.m_strRFU == m_strRFU &&
                       oHost.SharedSeed == SharedSeed &&
                       oHost.HostName == HostName;
            }

            /// <summary>
            /// Serves as a hash function for a particular type.
            /// </summary>
            /// <returns>
            /// A hash code for the current <see cref="System.Object" />.
            /// </returns>
            public override int GetHashCode()
            {
                // Uses only fields that Equals also compares, so equal hosts share a hash; the sum
                // may overflow, which is harmless unchecked.
                return HostName.GetHashCode() + SharedSeed.GetHashCode();
            }

            #endregion

            #region Members

            private int m_nCmdId;
            private int m_nWaitTime;
            private int m_nMaxPings;
            private string m_strUsername;
            private string m_strScript;
            private string m_strHostName;
            private int m_nCommChannel;
            private string m_strRFU;
            private string m_sSharedSeed;

            #endregion

        }
    }
}
