/*
 * Carries an update service state together with a read-only ApiVersion that is fixed at 4.
 */
using TelroTo.Common;
using TelroTo.Common.Constants;

namespace TelroTo.Business.Model.SignalR.Legacy
{
    public class GusState
    {
        public UpdateServiceState State { get; set; }
        public int ApiVersion { get; } = 4;
    }
}
