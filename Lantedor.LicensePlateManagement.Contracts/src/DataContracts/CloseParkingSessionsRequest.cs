using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    /// <summary>
    /// Request to close parking sessions.
    /// </summary>
    [DataContract]
    public class CloseParkingSessionsRequest
    {
        /// <summary>
        /// The id of the person who initiated the parking sessions closure.
        /// </summary>
        [DataMember]
        public Guid InitiatorId { get; set; }

        /// <summary>
        /// The id of the parking zone of the sessions.
        /// </summary>
        [DataMember]
        public Guid ParkingZoneId { get; set; }

        /// <summary>
        /// Check-in / Check-out ids.
        /// </summary>
        [DataMember]
        public ICollection<Guid> SessionIds { get; set; }

        /// <summary>
        /// The id of the application from which the closure is initiated.
        /// </summary>
        [DataMember]
        public Guid SourceApplication { get; set; }
    }
}
