/*
 * Endpoint kinds None, Legacy and Rest, numbered zero to two.
 */
namespace TelroTo.Business.Model.Serialization.MasterGusParameters.V1
{
    public enum ServerAdminEndpointType
    {
        None,
        Legacy,
        Rest
    }
}
