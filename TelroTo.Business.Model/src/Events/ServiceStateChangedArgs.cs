/*
 * Event data carrying the update service's new state. The state is given at construction but
 * remains settable.
 */
using System;
using TelroTo.Business.Model;
using TelroTo.Common;

namespace TelroTo.Business.Model.Events
{
    public class ServiceStateChangedArgs : EventArgs
    {
        public ServiceStateChangedArgs(UpdateServiceState state)
        {
            State = state;
        }

        public UpdateServiceState State { get; set; }
    }
}
