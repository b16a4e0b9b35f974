using System;

using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api
{
    /// <summary>
    /// This class manages the interaction between the software and TaskFile configuration file on the gateway.
    /// </summary>
    public sealed class TaskFile : ConfigurationFileBase
    {
        private string m_sContents;
        /// <summary>
        /// The exact expected startup file; IsValid demands an ordinal character-for-character
        /// match, so any edit here flags every gateway as invalid and rewrites its file.
        /// </summary>
        private const string Contents = "identtask /mnt/flash/identtask /mnt/flash/CfgFile stderr %s &\n" +
                                        "commtask /mnt/flash/commtask /mnt/flash/CfgFile stderr %s &\n" +
                                        "eventlogger /mnt/flash/eventlogger /mnt/flash/CfgFile stderr %s &\n" +
                                        "rs4850 /mnt/flash/rs485 /mnt/flash/CfgFile 0 /dev/ttyS2 stderr %s &\n" +
                                        "rs4851 /mnt/flash/rs485 /mnt/flash/CfgFile 1 /dev/ttyS3 stderr %s &\n" +
                                        "accesstask /mnt/flash/accesstask /mnt/flash/CfgFile stderr %s &\n" +
                                        "postaccess /mnt/flash/PostAccessProcessor &\n" +
                                        "io_linker /mnt/flash/io_linker /mnt/flash/CfgFile stderr %s &\n" +
                                        "sndrtask /mnt/flash/sndrtask /mnt/flash/CfgFile stderr %s &\n" +
                                        "rcvrtask /mnt/flash/rcvrtask /mnt/flash/CfgFile stderr %s &\n" +
                                        "localio /mnt/flash/localio /mnt/flash/CfgFile stderr %s &\n" +
                                        "monitor /mnt/flash/monitor /mnt/flash/CfgFile stderr %s &";

        /// <summary>
        /// Get file type.
        /// </summary>
        /// <value> The configuration file type. TaskFile in this case.</value>
        public override ConfigurationFile ConfigurationFileType
        {
            get
            {
                return ConfigurationFile.TaskFile;
            }
        }

        /// <summary>
        /// Tells whether the file is valid or not.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // m_sContents is null until Analyze receives at least two lines, so a missing file
                // counts as invalid.
                return (string.Compare(m_sContents, Contents) == 0);
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oConfigManager">Configuration manager that holds this file.</param>
        public TaskFile(ConfigurationManagerBase oConfigManager) : base(oConfigManager)
        {
        }

        /// <summary>
        /// ToString version of the file.
        /// </summary>
        public override string ToString()
        {
            // The hash header is per-process string hashing, not a stable checksum; throws if
            // m_sContents is still null.
            return String.Format("#{0}\n{1}", m_sContents.GetHashCode(), m_sContents);
        }

        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted)
        {
            // The file is only validated and normalized here; persisting it is not supported
            // through this path.
            throw new NotSupportedException("The TaskFile cannot be saved.");
        }

        /// <summary>
        /// Make it a valid file.
        /// </summary>
        public override void Normalize()    
        {
            // monitor must be part of the contents!
            if (!IsValid)
            {
                IsDirty = true;
                m_sContents = Contents;
            }
        }

        /// <summary>
        /// Analyzes the content.
        /// </summary>
        /// <param name="aStrings">ACmtools return array</param>
        /// <returns>True if the file is valid</returns>
        protected override bool Analyze(String[] aStrings)
        {
            IsDirty = false;

            // The first reply line is skipped; the remaining lines are rejoined with "\n" to match
            // Contents.
            if (aStrings != null && aStrings.Length > 1)
            {
                m_sContents = String.Join("\n", aStrings, 1, aStrings.Length - 1);
            }

            if (!IsValid)
            {
                // The return value false is what signals the need to reboot; this method only
                // traces.
                OnTrace("Requesting reboot because the TaskFile file is invalid.");
            }

            return IsValid;
        }
    }
}
