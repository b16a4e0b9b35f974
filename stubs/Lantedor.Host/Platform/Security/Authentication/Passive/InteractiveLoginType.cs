// Stand-in for the host platform's kinds of interactive sign-in a passive login environment runs.
namespace Lantedor.Platform.Security.Authentication.Passive
{
    public enum InteractiveLoginType
    {
        PassiveAuth,
        SingleSignOn,
    }
}
