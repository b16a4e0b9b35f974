// Stand-in for the host platform's video I/O library: progress of a long operation, in percent.
using System;

namespace Lantedor.Video.IO
{
    public class ProgressUpdateEventArgs : EventArgs
    {
        public ProgressUpdateEventArgs(int progress)
        {
            Progress = progress;
        }

        public int Progress { get; }
    }
}
