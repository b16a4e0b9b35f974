// Stand-in for the host platform's access token handed out for the current user (Lantedor.Platform.Interfaces.DatastoreProxy.Workflows.Claims.AccessTokenResult).
namespace Lantedor.Platform.Interfaces.DatastoreProxy.Workflows.Claims
{
    public class AccessTokenResult
    {
        public AccessTokenResult(string tokenAsString)
        {
            TokenAsString = tokenAsString;
        }

        public string TokenAsString { get; }
    }
}
