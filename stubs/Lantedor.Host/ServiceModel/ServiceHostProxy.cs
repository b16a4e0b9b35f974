// Stand-in for the host platform's client proxy of a server's service host (Lantedor.ServiceModel.ServiceHostProxy).
namespace Lantedor.ServiceModel
{
    public class ServiceHostProxy
    {
    }
}
