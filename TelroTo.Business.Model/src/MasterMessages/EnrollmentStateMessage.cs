/*
 * Message whose constructor fixes Id to a constant and which carries an enrollment state.
 */
using TelroTo.Common.Constants;

namespace TelroTo.Business.Model.MasterMessages
{
	public class EnrollmentStateMessage : Message
	{
		public EnrollmentStateMessage()
		{
			Id = GlobalConstants.MASTER_ENROLLMENT_STATE_MESSAGE_ID;
		}

		public SlaveEnrollmentState EnrollmentState { get; set; }
	}
}
