/*
 * Keeps the PKI endpoint setting in the VNext data store under a fixed key taken from WFVNextData,
 * with the default value taken from the same class. Reads and writes go straight to the injected
 * IWFVNextData with no caching or validation, and the default is returned without touching the
 * store.
 */
using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Wrappers
{
    public class VNextPkiSettings : IPkiSettings
    {
        private static readonly string s_pkiEndpointKey = Lantedor.Directory.Proxy.Workflows.WFVNextData.pkiEndpointKey;
        private static readonly string s_pkiEndpointDefaultValue = Lantedor.Directory.Proxy.Workflows.WFVNextData.pkiEndpointDefaultValue;
        private readonly Lantedor.Platform.Interfaces.DatastoreProxy.Workflows.IWFVNextData m_vNextDataManager;

        public VNextPkiSettings(Lantedor.Platform.Interfaces.DatastoreProxy.Workflows.IWFVNextData vNextDataManager)
        {
            // vNextDataManager is checked with Guard.NotNull before it is stored.
            Guard.NotNull(vNextDataManager, "vNextDataManager");
            m_vNextDataManager = vNextDataManager;
        }

        public string GetDefaultEndpoint()
        {
            return s_pkiEndpointDefaultValue;
        }

        public Task<string> GetEndpointAsync()
        {
            // Returns whatever the store holds for the key; this wrapper does not substitute the
            // default.
            return m_vNextDataManager.GetVNextData(s_pkiEndpointKey);
        }

        public Task SetEndpointAsync(string newEndpoint)
        {
            return m_vNextDataManager.AddOrUpdateVNextData(s_pkiEndpointKey, newEndpoint);
        }
    }
}
