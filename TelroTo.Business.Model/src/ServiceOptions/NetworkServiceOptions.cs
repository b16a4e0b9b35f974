/*
 * Empty subclass that relies entirely on the inherited ServiceOptions properties.
 */
namespace TelroTo.Business.Model.ServiceOptions
{
    public class NetworkServiceOptions : ServiceOptions
    {
    }
}
