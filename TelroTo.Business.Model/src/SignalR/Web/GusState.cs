/*
 * Groups a GusVersionComparison value, the update service state and a version kept as a plain
 * string.
 */
using System;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common;
using TelroTo.Common.Constants;

namespace TelroTo.Business.Model.SignalR.Web
{
    public class GusState
    {
        public GusVersionComparison GusVersionComparison { get; set; }
        public UpdateServiceState UpdateState { get; set; }
        public string Version { get; set; }
    }
}
