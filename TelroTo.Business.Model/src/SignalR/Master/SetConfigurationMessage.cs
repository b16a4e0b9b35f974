/*
 * Authorized SignalR message carrying a whole MasterConfiguration under a fixed message id. The
 * configuration reference is set once at construction and cannot be replaced.
 */
using TelroTo.Common.Constants;
using Microsoft.AspNet.SignalR;

namespace TelroTo.Business.Model.SignalR.Master
{
    [Authorize]
    public class SetConfigurationMessage : Message
    {
        public MasterConfiguration MasterConfiguration { get; }

        public SetConfigurationMessage(MasterConfiguration masterConfiguration) : base(GlobalConstants.MASTER_SET_CONFIGURATION_MESSAGE_ID)
        {
            MasterConfiguration = masterConfiguration;
        }
    }
}
