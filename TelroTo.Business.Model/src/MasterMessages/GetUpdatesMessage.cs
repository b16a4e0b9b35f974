/*
 * Message with a constant Id listing selected update ids, which default to empty rather than null.
 */
using TelroTo.Common.Constants;
using System.Collections.Generic;
using System.Linq;

namespace TelroTo.Business.Model.MasterMessages
{
	public class GetUpdatesMessage : Message
	{
		public IEnumerable<int> SelectedUpdateIds { get; set; } = Enumerable.Empty<int>();

		public GetUpdatesMessage()
		{
			Id = GlobalConstants.MASTER_GET_UPDATES_MESSAGE_ID;
		}
	}
}
