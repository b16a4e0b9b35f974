using System.Threading.Tasks;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// An extension whose unit can be put in lockdown (every door kept locked) and taken out of it.
    /// </summary>
    public interface ISupportLockdown
    {
        /// <summary>Engages or releases the lockdown; with onlyIfDifferent, nothing is sent when the unit is already so.</summary>
        Task<bool> EngageLockdownAsync(bool engage, bool onlyIfDifferent);
    }
}
