// Stand-in for the host platform's temporary archive file record: kept only once made permanent (with its
// time range and length), else deleted. Disposing releases the record.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Video.IO.PersistenceModel
{
    public interface ITemporaryPersistenceFile : IDisposable
    {
        Task MakeFilePermanentAsync(DateTimeRange range, long fileLength, CancellationToken ct);

        Task DeleteAsync(CancellationToken ct);
    }
}
