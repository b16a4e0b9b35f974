// Stand-in for the host platform's result of a passive (browser) sign-in (Lantedor.Platform.Security.Authentication.Passive.PassiveAuthSignInResult).
namespace Lantedor.Platform.Security.Authentication.Passive
{
    public class PassiveAuthSignInResult
    {
    }
}
