using System;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// An extension whose unit asks an operator to confirm a person's identity at a door (biometric mantrap).
    /// </summary>
    public interface ISupportsBiometricMantrap
    {
        Task IdentityManualConfirmationAcceptedAsync(Guid doorGuid);

        Task IdentityManualConfirmationDeniedAsync(Guid doorGuid);
    }
}
