/*
 * Message carrying a MasterConfiguration, with Id fixed at construction to its own constant.
 */
using TelroTo.Common.Constants;

namespace TelroTo.Business.Model.MasterMessages
{
	public class SetConfigurationMessage : Message
	{
		public SetConfigurationMessage()
		{
			Id = GlobalConstants.MASTER_SET_CONFIGURATION_MESSAGE_ID;
		}

		public MasterConfiguration MasterConfiguration { get; set; }
	}
}
