/*
 * Declares an asynchronous factory for access rule scanners that builds on an existing access
 * point group scanner.
 */
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// A factory for <see cref="IAccessRuleScanner"/>
    /// </summary>
    public interface IAccessRuleScannerFactory
    {
        /// <summary>
        /// An access point group scanner must exist before this call can be made.
        /// </summary>
        Task<IAccessRuleScanner> CreateAsync(IAccessPointGroupScanner accessPointGroupScanner, CancellationToken cancellationToken);
    }
}
