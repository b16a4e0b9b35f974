// Stand-in for the host platform's portal through which a client reaches a server's service host (Lantedor.ServiceModel.ServicePortal).
namespace Lantedor.ServiceModel
{
    public class ServicePortal
    {
    }
}
