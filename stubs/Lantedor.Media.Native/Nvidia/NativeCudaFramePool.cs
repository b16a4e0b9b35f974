// Stand-in for the platform's CUDA wrapper (Lantedor.Nvidia): GPU frames reused by a decoder. Needs a CUDA context,
// which cannot exist here.
using System;
using Lantedor.Media.Common;

namespace Lantedor.Nvidia
{
    public sealed class NativeCudaFramePool
    {
        public NativeCudaFramePool(string name, ICudaContext context, VideoFrameFormat format)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));
            Name = name;
            Format = format;
        }

        public string Name { get; }
        public VideoFrameFormat Format { get; }
    }
}
