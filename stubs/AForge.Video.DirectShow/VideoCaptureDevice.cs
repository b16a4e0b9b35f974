// Stand-in for AForge.Video.DirectShow.VideoCaptureDevice: a DirectShow capture device, started and stopped by
// moniker. Without DirectShow no device exists, so a started device delivers no frame.
using System;

namespace AForge.Video.DirectShow
{
    public class VideoCaptureDevice
    {
        public VideoCaptureDevice(string deviceMoniker)
        {
            Source = deviceMoniker;
        }

        public event NewFrameEventHandler NewFrame;

        public string Source { get; }

        public bool IsRunning { get; private set; }

        public void Start()
        {
            IsRunning = true;
        }

        public void SignalToStop()
        {
            IsRunning = false;
        }

        public void WaitForStop()
        {
            IsRunning = false;
        }
    }
}
