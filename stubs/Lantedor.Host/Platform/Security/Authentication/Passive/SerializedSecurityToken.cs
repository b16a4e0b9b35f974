// Stand-in for the host platform's security token a passive (browser) sign-in returns, kept in its serialized form.
namespace Lantedor.Platform.Security.Authentication.Passive
{
    public class SerializedSecurityToken
    {
        public string TokenString { get; set; }
    }
}
