// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): the connection and request of the
// client that calls a hub.
namespace Microsoft.AspNet.SignalR.Hubs
{
    public class HubCallerContext
    {
        public HubCallerContext(IRequest request, string connectionId)
        {
            Request = request;
            ConnectionId = connectionId;
        }

        public string ConnectionId { get; }
        public IRequest Request { get; }
        public INameValueCollection Headers => Request?.Headers;
        public INameValueCollection QueryString => Request?.QueryString;
    }
}
