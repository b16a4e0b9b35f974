// Stand-in for the host platform's outcome of a passive (browser) sign-in (Lantedor.Platform.Security.Authentication.Passive.AuthResult).
namespace Lantedor.Platform.Security.Authentication.Passive
{
    public enum AuthResult
    {
        Success,
        InvalidCredentials,
    }
}
