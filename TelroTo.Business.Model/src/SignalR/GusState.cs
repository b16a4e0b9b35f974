using System;
using TelroTo.Common;

namespace TelroTo.Business.Model.SignalR
{
    /// <summary>
    /// The service's state as it is pushed to the hubs; the Legacy and Web hubs each get their own
    /// shape of it.
    /// </summary>
    public class GusState
    {
        public UpdateServiceState UpdateState { get; set; }

        public Version Version { get; set; }

        public GusVersionComparison GusVersionComparison { get; set; }
    }
}
