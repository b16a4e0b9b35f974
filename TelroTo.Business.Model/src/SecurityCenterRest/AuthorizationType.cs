/*
 * Authorization kinds Basic, WebToken and Token_v2 follow None, the zero default.
 */
namespace TelroTo.Business.Model.SecurityCenterRest
{
    public  enum AuthorizationType
    {
        None,
        Basic,
        WebToken,
        Token_v2
    }
}
