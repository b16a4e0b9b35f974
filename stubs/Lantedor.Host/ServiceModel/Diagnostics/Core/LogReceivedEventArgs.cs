// Stand-in for the host platform's event data of a local log entry received (Lantedor.ServiceModel.Diagnostics.Core.LogReceivedEventArgs).
using System;

namespace Lantedor.ServiceModel.Diagnostics.Core
{
    public class LogReceivedEventArgs : EventArgs
    {
    }
}
