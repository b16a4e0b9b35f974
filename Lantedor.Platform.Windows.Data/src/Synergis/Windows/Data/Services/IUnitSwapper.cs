namespace Lantedor.Synergis.Windows.Data.Services
{
    /// <summary>
    /// Swaps one kind of unit for another of the same kind; a module's unit swappers are registered with the
    /// unit swap service.
    /// </summary>
    public interface IUnitSwapper
    {
    }
}
