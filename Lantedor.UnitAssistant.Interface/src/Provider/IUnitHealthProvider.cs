namespace Lantedor.UnitAssistant.Interface.Provider
{
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Is using the Lantedor Health Monitoring Service to push various Unit Health Information.
    /// </summary>
    public interface IUnitHealthProvider : IDisposable
    {
        /// <summary>
        /// Sends the certificate warning to Lantedor Health Monitoring.
        /// </summary>
        /// <param name="unitGuid">The unit unique identifier.</param>
        /// <param name="description">The certificate warning description.</param>
        Task SendCertificateWarningAsync(Guid unitGuid, string description);

        /// <summary>
        /// Sends the certificate error to Lantedor Health Monitoring.
        /// </summary>
        /// <param name="unitGuid">The unit unique identifier.</param>
        /// <param name="description">The certificate error description.</param>
        Task SendCertificateErrorAsync(Guid unitGuid, string description);

        /// <summary>
        /// Sends the certificate valid to Lantedor Health Monitoring.
        /// </summary>
        /// <param name="unitGuid">The unit unique identifier.</param>
        Task SendCertificateValidAsync(Guid unitGuid);

        /// <summary>
        /// Initiates the health monitoring for Unit Certificates.
        /// </summary>
        void InitiateHealthMonitoring();
    }
}
