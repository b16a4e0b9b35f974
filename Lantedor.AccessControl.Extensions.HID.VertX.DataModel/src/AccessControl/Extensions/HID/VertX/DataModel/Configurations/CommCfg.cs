/*
 * Holds the communication-task settings as a dictionary seeded with defaults, compares the
 * device's copy against them, and writes them back in the device's commented text format.
 * RetrieveConfig and RetrieveConfigAsync fetch the file past the cache, turn it into lines with
 * ReadFile and pass them to Analyze. Analyze adopts only the device's use_encryption value and
 * marks the instance dirty when any other device key is unknown or differs. SaveConfig serializes
 * with ToString and, on success, clears IsDirty and adds the comm task to the caller's restart
 * set. IsEncryptionEnabled is the only setter, and it marks dirty only when the stored value
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// This class represents a <see cref="CommCfg"/> file configuration.
    /// </summary>
    public sealed class CommCfg : ConfigurationFileBase
    {
        #region Constants

        /// <summary>
        /// Used both to build the written file and to join parsed lines, so the Multiline regex
        /// anchors see one option per line.
        /// </summary>
        private const string m_newline = "\n";
        /// <summary>
        /// Added to the caller's restart set only after a successful write.
        /// </summary>
        private static readonly GatewayTask[] s_usedByTasks = { GatewayTask.CommTask };

        #endregion Constants

        /// <summary>
        /// Gets the type of the configuration file.
        /// </summary>
        /// <value>The type of the configuration file.</value>
        public override ConfigurationFile ConfigurationFileType => ConfigurationFile.CommCfg;

        /// <summary>
        /// Check to see if class is valid.
        /// </summary>
        /// <value><c>true</c> if <see cref="IsValid"/>; otherwise, <c>false</c>.</value>
        public override bool IsValid => true;

        /// <summary>
        /// Gets if encryption is enabled.
        /// </summary>
        public bool IsEncryptionEnabled
        {
            // Only the exact string "1" reads as enabled, so a device value such as "yes" or "01"
            // reads as false.
            get { return m_configuration["use_encryption"] == "1" ? true : false; }
            set
            {
                string encryptionValue = value ? "1" : "0";
                // Compares the string forms, so setting false over a stored "0" leaves IsDirty
                // untouched.
                if (m_configuration["use_encryption"] != encryptionValue)
                {
                    m_configuration["use_encryption"] = encryptionValue;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// The key set is fixed by the constructor, and Analyze overwrites only use_encryption, so
        /// the other entries keep their defaults.
        /// </summary>
        private readonly Dictionary<string, string> m_configuration;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="oConfigManager">Reference to the config manager</param>
        public CommCfg(ConfigurationManagerBase oConfigManager)
            : base(oConfigManager)
        {
            // The timeout and response-time entries are turned into strings here, so they hold the
            // global configuration values from the moment of construction.
            m_configuration = new Dictionary<string, string>
            {
                {"connect_on_start", "0"},
                {"maintain_host_connection", "1"},
                {"connection_port", "4070"},
                {"listen_port", "4050"},
                {"reconnect_interval", "15"},
                {"timeout", VertXConfiguration.Config.NetworkInactivityTimeout.ToString()},
                {"use_encryption", "0"},
                {"message_response_time", VertXConfiguration.Config.MessageResponseTimeoutInSeconds.ToString()}
            };
        }

        /// <summary>
        /// Retrieves the config
        /// </summary>
        /// <returns>true if the configuration was retrieved; otherwise, false.</returns>
        public override bool RetrieveConfig()
        {
            // On null or empty content the method returns false, and the lines and settings from
            // any earlier retrieve stay as they were.
            string content = ConfigManager.GetFileBypassingCache(RemoteFolder, Filename);
            if (string.IsNullOrEmpty(content)) { return false; }
            m_arrOriginalLines = ReadFile(content);
            // The result of Analyze is ignored, so true means only that content arrived; IsDirty
            // shows whether the device differs.
            Analyze(m_arrOriginalLines);
            return true;
        }

        /// <inheritdoc/>
        public override async System.Threading.Tasks.Task<bool> RetrieveConfigAsync(CancellationToken token)
        {
            var content = await ConfigManager.GetFileBypassingCacheAsync(RemoteFolder, Filename, token);
            if (string.IsNullOrEmpty(content))
            {
                return false;
            }
            m_arrOriginalLines = ReadFile(content);
            Analyze(m_arrOriginalLines);
            return true;
        }

        /// <summary>
        /// Saves the config to the VertX.
        /// </summary>
        /// <param name="tasksToBeRestarted">Set of <see cref="GatewayTask"/> associated with this config file update.</param>
        /// <returns>true if the configuration was saved; otherwise, false.</returns>
        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted)
        {
            // The whole file is rebuilt from the dictionary, so every device-side key that is not
            // in it is dropped.
            bool bComplete = ConfigManager.SetFileBypassingCache(RemoteFolder, Filename, ToString());
            if (bComplete)
            {
                IsDirty = false;
                AddToListOfTaskToBeRestarted(tasksToBeRestarted, s_usedByTasks);
            }
            // IsDirty was cleared on success, so this is effectively the write result.
            return bComplete && !IsDirty;
        }

        /// <summary>
        /// Outputs the class in the same format as it would be stored in VertX file.
        /// </summary>
        /// <returns>The file content.</returns>
        public override string ToString()
        {
            StringBuilder oStringBuilder = new StringBuilder();
            // A fixed header is written first.
            oStringBuilder.Append("#" + m_newline + "# commtask configuration parameters" + m_newline + "# ------------------------------------------------------" + m_newline);
            foreach (KeyValuePair<string, string> pair in m_configuration)
            {
                string key = pair.Key;
                string value = pair.Value;
                switch (key)
                {
                    case "connect_on_start":
                        {
                            oStringBuilder.Append("# Connect to host on startup (1=>yes)" + m_newline);
                            break;
                        }
                    case "maintain_host_connection":
                        {
                            oStringBuilder.Append("# If contacted by a host, maintain connection without callback (1=>yes)" + m_newline);
                            break;
                        }
                    case "connection_port":
                        {
                            oStringBuilder.Append("# Call the host machine on this port" + m_newline);
                            break;
                        }
                    case "listen_port":
                        {
                            oStringBuilder.Append("# Listen on this port for host connection requests" + m_newline);
                            break;
                        }
                    case "reconnect_interval":
                        {
                            oStringBuilder.Append("# If a connect attempt fails, wait this interval (~secs)" + m_newline +
                                                  "# before attempting to connect to the next host in CommHosts" + m_newline);
                            break;
                        }
                    case "timeout":
                        {
                            oStringBuilder.Append("# If no messages are received from the host within this interval (~min)" + m_newline +
                                                  "# then disconnect. (timeout = 0 => no timeout, continuous connection)" + m_newline);
                            break;
                        }
                    case "use_encryption":
                        {
                            oStringBuilder.Append("# Encrypt host communications (0=no, 1=yes)" + m_newline);
                            break;
                        }
                    case "message_response_time":
                        {
                            oStringBuilder.Append("# If a response to a host request is not received within this time (~secs)," + m_newline +
                                                  "# then disconnect." + m_newline);
                            break;
                        }
                }
                // Each key follows its explanation lines as a single "key value" line, for example
                // "listen_port 4050".
                oStringBuilder.Append(string.Format("{0} {1}" + m_newline, key, value));
            }
            return oStringBuilder.ToString();
        }

        /// <summary>
        /// Analyzes the lines retrieved in a CommCfg file
        /// </summary>
        /// <param name="aStrings">File Lines</param>
        /// <returns>true if the file matches the expected configuration; otherwise, false.</returns>
        protected override bool Analyze(string[] aStrings)
        {
            // Cleared first so that a file matching the defaults leaves the instance clean.
            IsDirty = false;

            // remove comments
            IList<string> cleanedLines = new List<string>(aStrings.Length);
            foreach (string line in aStrings)
            {
                // Only lines whose first character is '#' are dropped; indented lines go on to the
                // option regex.
                if (!line.StartsWith("#")) { cleanedLines.Add(line); }
            }

            Dictionary<string, string> readConfiguration = ExtractConfiguration(cleanedLines);

            // common code section to ensure the class is not dirty after updating the configuration
            string readEncryption;
            // Without use_encryption nothing is adopted, and the file is treated as needing a
            // rewrite.
            if (!readConfiguration.TryGetValue("use_encryption", out readEncryption))
            {
                IsDirty = true;
                return false;
            }
            // Adopted before the comparison, so the device's encryption choice never makes the
            // file dirty by itself; for example, a device "1" against the default "0" stays clean.
            m_configuration["use_encryption"] = readEncryption;
            // A device key that is not among the expected keys also marks dirty here.
            foreach (KeyValuePair<string, string> keyValue in readConfiguration)
            {
                string expectedValue;
                // Only keys read from the device are checked, so a default key absent on the
                // device does not mark dirty; a device timeout of 30 against an expected 10 does.
                if (!m_configuration.TryGetValue(keyValue.Key, out expectedValue) || keyValue.Value != expectedValue)
                {
                    IsDirty = true;
                    return false;
                }
            }

            // IsValid is always true, so the return value reflects only the two early exits above.
            return IsValid;
        }

        private static Dictionary<string, string> ExtractConfiguration(IEnumerable<string> data)
        {
            // Joined with "\n" so that each original line can match the ^...$ pattern on its own.
            var input = String.Join(m_newline, data);
            return ExtractConfiguration(input);
        }

        private static Dictionary<string, string> ExtractConfiguration(string data)
        {
            // matches any configuration option entry - i.e: option_1 42 
            var optionMatcher = @"^\s*(?<key>[^\s]+)\s+(?<value>[^\s]+)\s*$";
            // Only lines with exactly two whitespace-free tokens match; "timeout" alone or
            // "timeout 10 x" is skipped, and a trailing "\r" is absorbed by \s*.
            var currentConfig = Regex.Matches(data, optionMatcher, RegexOptions.Multiline);

            Dictionary<string, string> dictionary;

            if (currentConfig.Count > 0)
            {
                // Sized to the match count, which is an upper bound because duplicate keys are
                // dropped.
                dictionary = new Dictionary<string, string>(currentConfig.Count);

                foreach (var match in currentConfig.OfType<Match>())
                {
                    if (match.Success)
                    {
                        var key = match.Groups["key"].Value;
                        var val = match.Groups["value"].Value;

                        // When a key repeats, its first occurrence wins and later values are
                        // ignored.
                        if (!dictionary.ContainsKey(key))
                        {
                            dictionary.Add(key, val);
                        }
                    }
                }
            }
            else
            {
                // Empty when nothing matched; Analyze then finds no use_encryption and marks
                // dirty.
                dictionary = new Dictionary<string, string>(0);
            }

            return dictionary;
        }
    }
}
