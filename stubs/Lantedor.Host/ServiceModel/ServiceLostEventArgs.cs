// Stand-in for the host platform's notice that a hosted service went away.
using System;

namespace Lantedor.ServiceModel
{
    public class ServiceLostEventArgs : EventArgs
    {
        public ServiceLostEventArgs(string reason) { Reason = reason; }
        public string Reason { get; }
    }
}
