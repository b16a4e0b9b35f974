// Stand-in for the host platform's base contract of a service (Lantedor.ServiceModel.ServiceInterfaces).
namespace Lantedor.ServiceModel.ServiceInterfaces
{
    public interface ILantedorService
    {
    }
}
