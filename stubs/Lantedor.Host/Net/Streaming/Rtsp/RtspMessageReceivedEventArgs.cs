// Stand-in for the host platform's RTSP stack: raised when a message arrives.
using System;

namespace Lantedor.Net.Streaming.Rtsp
{
    public class RtspMessageReceivedEventArgs : EventArgs
    {
        public RtspMessageReceivedEventArgs(RtspMessage message)
        {
            Message = message;
        }

        public RtspMessage Message { get; }
    }
}
