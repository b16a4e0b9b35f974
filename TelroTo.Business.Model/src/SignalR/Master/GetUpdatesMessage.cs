/*
 * Authorized SignalR message with a fixed message id. It carries the selected update ids, which
 * default to an empty sequence rather than null.
 */
using System.Collections.Generic;
using System.Linq;
using TelroTo.Common.Constants;
using Microsoft.AspNet.SignalR;

namespace TelroTo.Business.Model.SignalR.Master
{
    [Authorize]
    public class GetUpdatesMessage : Message
    {
        public IEnumerable<int> SelectedUpdateIds { get; set; } = Enumerable.Empty<int>();

        public GetUpdatesMessage() : base(GlobalConstants.MASTER_GET_UPDATES_MESSAGE_ID)
        {
        }
    }
}
