// Stand-in for the host platform's address and settings of a passive (browser) authentication server (Lantedor.Platform.Security.Authentication.Passive.PassiveAuthInfo).
namespace Lantedor.Platform.Security.Authentication.Passive
{
    public class PassiveAuthInfo
    {
    }
}
