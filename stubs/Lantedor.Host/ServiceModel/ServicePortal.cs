// Stand-in for the host platform's portal through which a client reaches a server's service host (Lantedor.ServiceModel.ServicePortal).
namespace Lantedor.ServiceModel
{
    public class ServicePortal : System.IDisposable
    {
        public Lantedor.ServiceModel.Security.HostCredentialCollection HostCredentials { get; } = new Lantedor.ServiceModel.Security.HostCredentialCollection();

        /// <summary>A proxy of the service host at that location.</summary>
        public ServiceHostProxy CreateServiceHostProxy(string location)
        {
            if (IsDisposed) throw new System.ObjectDisposedException(nameof(ServicePortal));
            return new ServiceHostProxy { Location = location };
        }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
