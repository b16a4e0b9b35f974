/*
 * Adds Rest_V1, Rest_V2 and UNKNOWN, with values 3 to 5, after None, Legacy and Rest.
 */
namespace TelroTo.Business.Model
{
    public enum ServerAdminEndpointType
    {
        None,
        Legacy,
        Rest,
        Rest_V1,
        Rest_V2,
        UNKNOWN
    }
}
