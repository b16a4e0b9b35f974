/*
 * Asynchronously yields a value together with how long it stays valid.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Cloud
{
    public interface IExpiringItemAccessor<TValue>
    {
        Task<ExpiringItem<TValue>> Access(CancellationToken ct = default);
    }
}
