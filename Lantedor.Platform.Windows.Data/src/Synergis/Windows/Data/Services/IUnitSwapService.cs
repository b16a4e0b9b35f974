using Lantedor.Workspace.Services;

namespace Lantedor.Synergis.Windows.Data.Services
{
    /// <summary>
    /// The workspace service that holds the unit swappers of the loaded modules.
    /// </summary>
    public interface IUnitSwapService : IService
    {
        void RegisterUnitSwapper(IUnitSwapper unitSwapper);

        void UnregisterUnitSwapper(IUnitSwapper unitSwapper);
    }
}
