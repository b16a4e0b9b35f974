// Stand-in for the host platform's G64I slim archive header: the first line of a text index file, naming the
// format and the time range (UTC ticks) the file covers.
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Video.IO.Implementations.G64i
{
    public static class G64ISlimArchiveHeader
    {
        public const string Signature = "G64I-SLIM";

        public static Task WriteAsync(TextWriter writer, DateTimeRange range, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return writer.WriteLineAsync($"{Signature}|{range.StartTime.Ticks}|{range.EndTime.Ticks}");
        }
    }
}
