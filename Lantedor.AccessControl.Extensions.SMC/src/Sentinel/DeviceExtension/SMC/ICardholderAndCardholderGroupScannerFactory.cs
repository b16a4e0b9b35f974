/*
 * Declares an asynchronous factory for a scanner that covers cardholders, their groups and
 * delegations, fed with access rules and doors.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// A factory for <see cref="ICardholderAndGroupAndDelegationScanner"/>.
    /// </summary>
    public interface ICardholderAndCardholderGroupScannerFactory
    {
        /// <summary>
        /// Both sequences are required arguments, so access rule and door data must be available
        /// before this call.
        /// </summary>
        Task<ICardholderAndGroupAndDelegationScanner> CreateAsync(IEnumerable<AccessRule> accessRules, IEnumerable<Door> doors, CancellationToken cancellationToken);
    }
}
