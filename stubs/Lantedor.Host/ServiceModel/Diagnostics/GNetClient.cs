// Stand-in for the host platform's client that receives a server's remote log entries through its service portal (Lantedor.ServiceModel.Diagnostics.GNetClient).
namespace Lantedor.ServiceModel.Diagnostics
{
    public class GNetClient
    {
        private readonly ServicePortal m_portal;
    
        public GNetClient(ServicePortal portal)
        {
            m_portal = portal ?? throw new System.ArgumentNullException(nameof(portal));
        }
    }
}
