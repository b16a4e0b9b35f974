/*
 * Callback message with no extra fields; its constructor fixes Id to a constant.
 */
using TelroTo.Common.Constants;

namespace TelroTo.Business.Model.MasterMessages
{
	public class GetUpdateResultsMessage : CallbackMessage
	{
		public GetUpdateResultsMessage()
		{
			Id = GlobalConstants.MASTER_GET_UPDATE_RESULTS_MESSAGE_ID;
		}
	}
}
