/*
 * Message with a constant Id carrying a list of Update entries; the list starts null.
 */
using TelroTo.Common.Constants;
using System.Collections.Generic;

namespace TelroTo.Business.Model.MasterMessages
{
	public class UpdateMessage : Message
	{
		public UpdateMessage()
		{
			Id = GlobalConstants.MASTER_UPDATE_MESSAGE_ID;
		}

		public List<Update> Updates { get; set; }
	}
}
