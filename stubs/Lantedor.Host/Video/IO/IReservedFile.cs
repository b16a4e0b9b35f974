// Stand-in for the host platform's file reserved in the video archive storage: its path, a writer on it,
// and its removal. Disposing gives up the reservation, not the file.
using System;
using System.IO;

namespace Lantedor.Video.IO
{
    public interface IReservedFile : IDisposable
    {
        string Path { get; }

        Stream OpenWriter();

        void Delete();
    }
}
