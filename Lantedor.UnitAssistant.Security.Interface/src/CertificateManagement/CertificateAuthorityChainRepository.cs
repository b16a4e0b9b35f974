/*
 * Exposes the certificate-authority chain held in the bootstrap information as a list of strings
 * with the authority's own certificate first, both on demand and through a change event. It
 * listens to BootstrapInformationChanged from construction until Dispose and rebuilds the chain on
 * each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Model;

#nullable enable

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement
{
    public sealed class CertificateAuthorityChainRepository : ICertificateAuthorityChainRepository
    {
        public CertificateAuthorityChainRepository(IBootstrapInformationProvider bootstrapInformationProvider)
        {
            m_bootstrapInformationProvider = bootstrapInformationProvider;
            m_bootstrapInformationProvider.BootstrapInformationChanged += OnBootstrapInformationChanged;
        }

        public event EventHandler<IReadOnlyCollection<string>>? CertificateAuthorityChainChanged;

        public void Dispose()
        {
            m_bootstrapInformationProvider.BootstrapInformationChanged -= OnBootstrapInformationChanged;
        }

        /// <summary>
        /// A CertificateManagementException from the provider, such as a missing or empty bootstrap
        /// entity, yields an empty collection instead; other exceptions propagate.
        /// </summary>
        public async Task<IReadOnlyCollection<string>> GetCaCertificateChainAsync()
        {
            try
            {
                var bootstrapInformation = await m_bootstrapInformationProvider.GetBootstrapInformationAsync();
                return GetCaCertificateChainFromBootstrap(bootstrapInformation);
            }
            catch (CertificateManagementException)
            {
                return Array.Empty<string>();
            }
        }

        private IReadOnlyCollection<string> GetCaCertificateChainFromBootstrap(BootstrapInformation bootstrapInformation)
        {
            // ToList copies Chain, so the insert below leaves the bootstrap object unchanged.
            // Example: Certificate "A" and Chain ["B", "C"] give ["A", "B", "C"].
            var chain = bootstrapInformation.CertificateChain.Chain.ToList();
            chain.Insert(0, bootstrapInformation.CertificateChain.Certificate);

            return chain;
        }

        /// <summary>
        /// Raises the event synchronously with the rebuilt chain. Nothing is cached, so
        /// GetCaCertificateChainAsync still queries afresh.
        /// </summary>
        private void OnBootstrapInformationChanged(object? sender, BootstrapInformation newBootstrapInformation)
        {
            var caCertificateChain = GetCaCertificateChainFromBootstrap(newBootstrapInformation);
            CertificateAuthorityChainChanged?.Invoke(this, caCertificateChain!);
        }

        private readonly IBootstrapInformationProvider m_bootstrapInformationProvider;

    }
}
