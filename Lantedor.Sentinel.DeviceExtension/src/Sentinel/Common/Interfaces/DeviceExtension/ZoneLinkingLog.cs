using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Container class for the information related to a zone linking event.
    /// </summary>
    public class ZoneLinkingLog
    {
        #region Public Properties

        /// <summary>
        /// Gets the event id.
        /// </summary>
        public int EventId => m_nEventId;

        /// <summary>
        /// Gets the event timestamp.
        /// </summary>
        public DateTime EventTimestamp => m_dtEventTimestamp;

        /// <summary>
        /// Gets the unique Universal Entity Id (GUID) of the unit.
        /// </summary>
        public Guid UnitGuid => m_guidUnit;

        /// <summary>
        /// Gets the unique Universal Entity Id (GUID) of the Zone.
        /// </summary>
        public Guid ZoneGuid => m_guidZone;

        #endregion

        #region Fields
        readonly DateTime m_dtEventTimestamp;
        readonly Guid m_guidUnit;
        readonly Guid m_guidZone;
        readonly int m_nEventId;
        #endregion


        #region Constructors

        /// <summary>
        /// Initialize an instance of the class.
        /// </summary>
        /// <param name="guidZone">The zone guid.</param>
        /// <param name="guidUnit">The unit guid.</param>
        /// <param name="nEventId">The event id.</param>
        /// <param name="dtEventTimestamp">The event timestamp.</param>
        public ZoneLinkingLog(Guid guidZone, Guid guidUnit, int nEventId, DateTime dtEventTimestamp)
        {
            // Immutable after construction; all fields are readonly and exposed only through
            // getters.
            m_guidZone = guidZone;
            m_guidUnit = guidUnit;
            m_nEventId = nEventId;
            m_dtEventTimestamp = dtEventTimestamp;
        }
        #endregion
    }
}
