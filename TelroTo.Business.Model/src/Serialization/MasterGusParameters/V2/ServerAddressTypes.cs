/*
 * Address kinds from zero to three; the model enum adds LocalIPAddress after Custom.
 */
namespace TelroTo.Business.Model.Serialization.MasterGusParameters.V2
{
    public enum ServerAddressTypes
    {
        None,
        HostName,
        IpAddress,
        Custom
    }
}
