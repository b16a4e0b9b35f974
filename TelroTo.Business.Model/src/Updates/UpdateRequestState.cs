/*
 * Read-only wrapper for a request status; changing the status means creating a new instance.
 */
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Updates
{
    public class UpdateRequestState
    {
        public UpdateRequestState(UpdateRequestStatus status)
        {
            Status = status;
        }

        public UpdateRequestStatus Status { get; }
    }
}
