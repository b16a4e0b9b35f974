/*
 * Like the V2 serialization enum, plus LocalIPAddress with value 4.
 */
namespace TelroTo.Business.Model
{
    public enum ServerAddressTypes
    {
        None,
        HostName,
        IpAddress,
        Custom,
        LocalIPAddress
    }
}
