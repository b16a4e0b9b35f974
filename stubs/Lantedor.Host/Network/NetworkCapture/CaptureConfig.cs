// Stand-in for the host platform's network capture library: what one capture records and where.
using System;
using System.Net.NetworkInformation;

namespace Lantedor.Network.NetworkCapture
{
    public class CaptureConfig
    {
        public string OutputFolder { get; set; }
        public FileSize SizeLimit { get; set; }
        public TimeSpan TimeLimit { get; set; }
        public uint RingBufferSize { get; set; }
        public PhysicalAddress InterfaceMACAddress { get; set; }
        public CaptureFilter CaptureFilter { get; set; }

        /// <summary>The file the capture writes (the first of its ring).</summary>
        public string CurrentCaptureFile { get; internal set; }
    }
}
