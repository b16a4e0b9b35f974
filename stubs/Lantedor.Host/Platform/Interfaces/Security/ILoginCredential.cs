// Stand-in for the host platform's credentials a user logged on with.

namespace Lantedor.Platform.Interfaces.Security
{
    public interface ILoginCredential
    {
        /// <summary>The user name of the credentials, or null when they have none (e.g. a token).</summary>
        string TryGetUsername();
    }
}
