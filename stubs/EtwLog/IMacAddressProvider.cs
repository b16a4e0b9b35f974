// Stand-in for the product's ETW logging library: gives the unit MAC address a logger tags its lines with.
namespace EtwLog
{
    public interface IMacAddressProvider
    {
        string MacAddress { get; }
    }
}
