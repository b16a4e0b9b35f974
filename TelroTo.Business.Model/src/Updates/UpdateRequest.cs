/*
 * Request grouping operations and the download requests they start, with defaults of a new Guid,
 * status None and a UTC creation time.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Business.Model.Updates
{
    public class UpdateRequest : IIdentifiable<Guid, UpdateRequest>
    {
        public Guid GetId()
        {
            return Id;
        }

        public bool IdEquals(Guid id)
        {
            return Id.Equals(id);
        }

        public bool IdEquals(UpdateRequest other)
        {
            // other must not be null, because its Id is read directly.
            return IdEquals(other.Id);
        }

        /// <summary>
        /// A new Guid is created for each instance unless a caller assigns one.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();
        public List<Operation> Operations { get; set; } = new List<Operation>();
        /// <summary>
        /// The download requests started for this request's download operations, in start order.
        /// </summary>
        public List<RequestDetails> DownloadRequests { get; set; } = new List<RequestDetails>();

        public UpdateRequestState State { get; set; } = new UpdateRequestState(UpdateRequestStatus.None);
        /// <summary>
        /// Defaults to the UTC time when the object is created.
        /// </summary>
        public DateTime Timestamp { get; set; } = DateTime.UtcNow;
    }
}
