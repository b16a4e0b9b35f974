// Stand-in for the host platform's outcome of a passive (browser) sign-in.
namespace Lantedor.Platform.Security.Authentication.Passive
{
    public enum AuthResult
    {
        Success,
        InvalidCredentials,
    }
}
