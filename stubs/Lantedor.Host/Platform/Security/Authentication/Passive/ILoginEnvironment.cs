// Stand-in for the host platform's client that runs a passive (browser) sign-in (Lantedor.Platform.Security.Authentication.Passive.ILoginEnvironment).
namespace Lantedor.Platform.Security.Authentication.Passive
{
    public interface ILoginEnvironment
    {
    }
}
