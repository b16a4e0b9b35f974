// Stand-in for GMap.NET.PureImage: a tile image and the bytes it was read from.
using System;
using System.IO;

namespace GMap.NET
{
    public abstract class PureImage : IDisposable
    {
        public MemoryStream Data;

        public abstract void Dispose();
    }
}
