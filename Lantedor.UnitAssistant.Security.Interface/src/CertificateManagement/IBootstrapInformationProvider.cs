using Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Model;
using System;
using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement
{
    /// <summary>
    /// Provides services to retrieve and store the bootstrap information.
    /// </summary>
    public interface IBootstrapInformationProvider
    {
        /// <summary>
        /// Occurs when the bootstrap information changes.
        /// </summary>
        event EventHandler<BootstrapInformation> BootstrapInformationChanged;

        /// <summary>
        /// Gets the bootstrap information.
        /// </summary>
        /// <returns>Bootstrap information.</returns>
        Task<BootstrapInformation> GetBootstrapInformationAsync();
    }
}
