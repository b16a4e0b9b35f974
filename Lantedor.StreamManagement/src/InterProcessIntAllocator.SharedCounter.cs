using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Threading;

namespace Lantedor.StreamManagement
{
    public partial class InterProcessIntAllocator
    {
        /// <summary>
        /// Takes <paramref name="amount"/> consecutive values after the last one handed out (the shared int), or from
        /// MinPort again when they would pass MaxPort, and stores the last of them. Another process that changed the
        /// shared int in between makes the compare-exchange fail: spin and try again from its new value.
        /// </summary>
        private unsafe ushort[] InternalPullRange(SpinWait spinWait, int amount, int attempt)
        {
            var shared = (int*)m_mapPtr;
            while (true)
            {
                var current = Volatile.Read(ref *shared);
                var start = current + 1;
                if (start < MinPort || start + amount - 1 > MaxPort)
                    start = MinPort;
                var end = start + amount - 1;

                if (Interlocked.CompareExchange(ref *shared, end, current) == current)
                    return GetRange(start, end);

                if (++attempt % 1000 == 0)
                    s_logger.Warning?.Trace($"{MapName}: {attempt} attempts to pull {amount} values, other processes keep pulling");
                spinWait.SpinOnce();
            }
        }

        /// <summary>
        /// The shared int of <paramref name="mapName"/>. Windows shares named maps between processes; Mono keeps a named
        /// map inside its own process, so elsewhere the map is a file of that name in /dev/shm (or the temp folder),
        /// which every process that opens it shares.
        /// </summary>
        private static MemoryMappedFile CreateOrOpenSharedMap(string mapName, int size)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                return MemoryMappedFile.CreateOrOpen(mapName, size);

            var folder = Directory.Exists("/dev/shm") ? "/dev/shm" : Path.GetTempPath();
            var stream = new FileStream(Path.Combine(folder, mapName), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
            // Growing an empty file to the size writes zeros only past its end, so a counter already there is kept.
            if (stream.Length < size)
                stream.SetLength(size);
            return MemoryMappedFile.CreateFromFile(stream, null, size, MemoryMappedFileAccess.ReadWrite, HandleInheritability.None, false);
        }
    }
}
