using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Container class for the information related to a tamper event from a device extension.
    /// </summary>
    public class TamperEventArgs : EventArgs
    {
        #region Public Properties

        /// <summary>
        /// Gets the event timestamp.
        /// </summary>
        public DateTime EventTimestamp => m_dtEventTimestamp;

        /// <summary>
        /// Gets the unique id.
        /// </summary>
        public string UniqueId => m_sUniqueId;

        #endregion

        #region Fields
        DateTime m_dtEventTimestamp;
        string m_sUniqueId;
        #endregion


        #region Constructors

        /// <summary>
        /// Initialize an instance of the class.
        /// </summary>
        /// <param name="dtEventTimestamp">The event timestamp.</param>
        /// <param name="sUniqueId">The Unique id.</param>
        public TamperEventArgs(DateTime dtEventTimestamp, string sUniqueId)
        {
            // Values are stored as given; no UTC conversion or null check on the unique id.
            m_dtEventTimestamp = dtEventTimestamp;
            m_sUniqueId = sUniqueId;
        }
        #endregion
    }
}
