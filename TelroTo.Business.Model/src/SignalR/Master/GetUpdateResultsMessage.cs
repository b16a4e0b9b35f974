/*
 * SignalR message with the fixed update-results message id. It carries the callback id supplied by
 * the caller and is marked with the Authorize attribute.
 */
using System;
using TelroTo.Common.Constants;
using Microsoft.AspNet.SignalR;

namespace TelroTo.Business.Model.SignalR.Master
{
    [Authorize]
    public class GetUpdateResultsMessage : CallbackMessage
    {
        public GetUpdateResultsMessage(Guid callbackId) : base(callbackId, GlobalConstants.MASTER_GET_UPDATE_RESULTS_MESSAGE_ID)
        {
        }
    }
}
