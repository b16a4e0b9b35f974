/*
 * Carries requests to change an entity's mastership. Each request names the entity, whether it
 * should be master, and a health state, and the event args gather several requests into one
 * data-contract payload.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Lantedor.Archiver.Common
{
    [DataContract]
    public class MastershipChangeRequest
    {
        [DataMember]
        public Guid EntityId { get; set; }

        [DataMember]
        public bool Master { get; set; }

        [DataMember]
        public HealthState State { get; set; }

        public MastershipChangeRequest(Guid entityId, bool master, HealthState state)
        {
            EntityId = entityId;
            Master = master;
            State = state;
        }
    }

    [DataContract]
    public class MastershipChangeRequestsEventArgs : System.EventArgs
    {
        [DataMember]
        public MastershipChangeRequests Requests { get; private set; }

        /// <summary>
        /// Chains to the parameterless constructor first so that Requests exists before AddRange
        /// fills it.
        /// </summary>
        public MastershipChangeRequestsEventArgs(IEnumerable<MastershipChangeRequest> requests) : this()
        {
            Requests.AddRange(requests);
        }

        public MastershipChangeRequestsEventArgs()
        {
            Requests = new MastershipChangeRequests();
        }
    }
}
