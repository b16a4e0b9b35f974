// Stand-in for the host platform's network capture library: a capture filter in tcpdump's expression language.
using System.Net;

namespace Lantedor.Network.NetworkCapture
{
    public class CaptureFilter
    {
        public CaptureFilter(string captureExpression)
        {
            CaptureExpression = captureExpression;
        }

        public string CaptureExpression { get; }

        /// <summary>Every packet to or from the address.</summary>
        public static CaptureFilter BuildAllFromIp(IPAddress address) => new CaptureFilter("host " + address);
    }
}
