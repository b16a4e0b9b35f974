/*
 * Declares one asynchronous, parameterless Update of the local system.
 */
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces
{

    public interface ILocalSystemUpdater
    {
        Task Update();
    }
}
