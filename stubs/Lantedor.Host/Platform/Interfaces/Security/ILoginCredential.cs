// Stand-in for the host platform's credential used to log on to a directory.
namespace Lantedor.Platform.Interfaces.Security
{
    public interface ILoginCredential
    {
        /// <summary>The user name (empty for a token).</summary>
        string Username { get; }
    }
}
