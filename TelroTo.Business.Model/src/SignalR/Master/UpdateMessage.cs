/*
 * Authorized SignalR message carrying a list of Update commands. The list may mix download,
 * install and mandatory variants, each identified by its ClassName.
 */
using System.Collections.Generic;
using TelroTo.Common.Constants;
using Microsoft.AspNet.SignalR;

namespace TelroTo.Business.Model.SignalR.Master
{
    [Authorize]
    public class UpdateMessage : Message
    {
        public List<Update> Updates { get; }

        public UpdateMessage(List<Update> updates) : base(GlobalConstants.MASTER_UPDATE_MESSAGE_ID)
        {
            Updates = updates;
        }
    }
}
