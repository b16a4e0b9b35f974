/*
 * Keeps the event log configuration file pinned to one fixed text. Whatever is read is stored
 * as-is, and the object is valid only when that text exactly equals the built-in Contents.
 * Normalize replaces any other text with Contents and marks the object dirty. SaveConfig adds the
 * firmware task to the restart set only when the base save reports the file as changed.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    public sealed class EventLog : ConfigurationFileBase
    {
        #region Protected methods

        /// <summary>
        /// Store the lines of the file as the contents
        /// </summary>
        protected override bool Analyze(string[] aStrings)
        {
            // The lines are rejoined with newlines and IsDirty is cleared, because the stored text
            // now matches the file; the result reports validity rather than parse success.
            m_sContents = string.Join("\n", aStrings);
            IsDirty = false;
            return IsValid;
        }

        #endregion

        #region Public members

        public override string ToString()
        {
            // The contents are null before any Analyze or Normalize, and are shown as an empty
            // string then.
            return m_sContents ?? string.Empty;
        }
        public override bool SaveConfig(System.Collections.Generic.ISet<Common.Enumerations.GatewayTask> tasksToBeRestarted)
        {
            bool fileChanged;

            if (SaveConfigBase(out fileChanged))
            {
                if (fileChanged)
                    AddToListOfTaskToBeRestarted(tasksToBeRestarted, s_usedByTasks);
                return true;
            }
            return false;
        }
        public override void Normalize()
        {
            // Make sure the properties are set to valid values
            if (!IsValid)
            {
                IsDirty = true;
                m_sContents = Contents;
            }
        }

        /// <summary>
        /// Type of the configuration
        /// </summary>
        public override Common.Enumerations.ConfigurationFile ConfigurationFileType
        {
            get
            {
                return Common.Enumerations.ConfigurationFile.EventLog;
            }
        }

        /// <summary>
        /// Check if the data currently held by the configuration object
        /// is valid.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // A null m_sContents compares unequal to Contents, so the object is invalid until
                // matching text is read or Normalize runs.
                return 0 == string.Compare(m_sContents, Contents);
            }
        }

        #endregion

        #region Constructor

        public EventLog(ConfigurationManagerBase oConfigManager) : base(oConfigManager)
        {
        }

        #endregion

        #region Private members

        private static readonly Common.Enumerations.GatewayTask[] s_usedByTasks = { Common.Enumerations.GatewayTask.Firmware };
        private string m_sContents;
        private const string Contents = "A /dev/aasram\nB 5000\nC 1.0.0.1\nD 4075\nE 2\nF 0\nG 0\nH 0\nJ 0\nK 150\nL 1 80\nL 2 100\nL 3 120\nM 3\nN ;\nP 0 0 0 0\nQ 4055\nR 0\nS 60";

        #endregion
    }
}
