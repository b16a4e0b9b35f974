/*
 * Contract with two members: one accepts a trace string, the other queues a Requests value for
 * later processing.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
	public interface IProcessingRequests
	{
        void Trace(string s);
        void QueueRequest(Requests r);
    }
}
