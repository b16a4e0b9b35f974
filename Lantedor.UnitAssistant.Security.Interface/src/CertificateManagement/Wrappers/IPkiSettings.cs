using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Wrappers
{
    /// <summary>
    /// Defines the services for the CA endpoint.
    /// </summary>
    public interface IPkiSettings
    {
        /// <summary>
        /// Returns the default endpoint URI.
        /// </summary>
        /// <returns>The default endpoint URI.</returns>
        string GetDefaultEndpoint();

        /// <summary>
        /// Asynchronously returns the endpoint URI.
        /// </summary>
        /// <returns>The endpoint URI.</returns>
        Task<string> GetEndpointAsync();

        /// <summary>
        /// Asynchronously stores the endpoint URI.
        /// </summary>
        /// <param name="newEndpoint">The endpoint URI to store.</param>
        Task SetEndpointAsync(string newEndpoint);
    }
}
