// Stand-in for the platform SDK's buffering progress (Lantedor.Sdk.Media.Video.BufferingProgressChangedEventArgs).
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class BufferingProgressChangedEventArgs : EventArgs
    {
        public BufferingProgressChangedEventArgs(int percent)
        {
            Percent = percent;
        }

        public int Percent { get; }
    }
}
