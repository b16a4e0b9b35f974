/*
 * Message carrying a read-only EnrollmentState, set at construction, under the enrollment-state
 * message id taken from GlobalConstants.
 */
using TelroTo.Common.Constants;
using Microsoft.AspNet.SignalR;

namespace TelroTo.Business.Model.SignalR.Master
{
    public class SetEnrollmentStateMessage : Message
    {
        public EnrollmentState EnrollmentState { get; }

        public SetEnrollmentStateMessage(EnrollmentState enrollementState) : base(GlobalConstants.MASTER_ENROLLMENT_STATE_MESSAGE_ID)
        {
            EnrollmentState = enrollementState;
        }
    }
}
