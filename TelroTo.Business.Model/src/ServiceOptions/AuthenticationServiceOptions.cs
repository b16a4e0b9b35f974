/*
 * Adds no members, so it uses every ServiceOptions setting unchanged.
 */
namespace TelroTo.Business.Model.ServiceOptions
{
    public class AuthenticationServiceOptions : ServiceOptions
    {
    }
}
