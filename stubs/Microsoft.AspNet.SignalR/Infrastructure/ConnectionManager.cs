// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): there is no transport here; each
// client call a hub context makes is handed to the Sent event, from which a host (or a test) delivers it.
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.AspNet.SignalR.Hubs;

namespace Microsoft.AspNet.SignalR.Infrastructure
{
    public class ConnectionManager : IConnectionManager
    {
        public event Action<HubInvocation> Sent;

        public IHubContext GetHubContext<T>() where T : Hub => new HubContext(this, HubName(typeof(T)));

        public IHubContext<TClient> GetHubContext<T, TClient>() where T : Hub<TClient> where TClient : class
            => new HubContext<TClient>(this, HubName(typeof(T)));

        internal static string HubName(Type hubType)
            => hubType.GetCustomAttribute<HubNameAttribute>()?.HubName ?? hubType.Name;

        internal void Send(string hub, string method, object[] args, IList<string> connectionIds)
            => Sent?.Invoke(new HubInvocation { Hub = hub, Method = method, Args = args, ConnectionIds = connectionIds });

        private sealed class HubContext : IHubContext
        {
            public HubContext(ConnectionManager manager, string hub)
            {
                Clients = new Connections<object>(hub, ids => new DynamicClient(manager, hub, ids));
            }

            public IHubConnectionContext<dynamic> Clients { get; }
        }

        private sealed class HubContext<TClient> : IHubContext<TClient> where TClient : class
        {
            public HubContext(ConnectionManager manager, string hub)
            {
                Clients = new Connections<TClient>(hub, ids => TypedClient<TClient>.Create(manager, hub, ids));
            }

            public IHubConnectionContext<TClient> Clients { get; }
        }

        private sealed class Connections<TClient> : IHubConnectionContext<TClient>
        {
            private readonly Func<IList<string>, TClient> _create;

            public Connections(string hub, Func<IList<string>, TClient> create)
            {
                _create = create;
            }

            public TClient All => _create(null);
            public TClient Client(string connectionId) => _create(new List<string> { connectionId });
            public TClient Clients(IList<string> connectionIds) => _create(connectionIds.ToList());
        }

        private sealed class DynamicClient : DynamicObject
        {
            private readonly ConnectionManager _manager;
            private readonly string _hub;
            private readonly IList<string> _connectionIds;

            public DynamicClient(ConnectionManager manager, string hub, IList<string> connectionIds)
            {
                _manager = manager;
                _hub = hub;
                _connectionIds = connectionIds;
            }

            public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
            {
                _manager.Send(_hub, binder.Name, args, _connectionIds);
                result = null;
                return true;
            }
        }

        private sealed class TypedClient<TClient> : RealProxy where TClient : class
        {
            private readonly ConnectionManager _manager;
            private readonly string _hub;
            private readonly IList<string> _connectionIds;

            private TypedClient(ConnectionManager manager, string hub, IList<string> connectionIds) : base(typeof(TClient))
            {
                _manager = manager;
                _hub = hub;
                _connectionIds = connectionIds;
            }

            public static TClient Create(ConnectionManager manager, string hub, IList<string> connectionIds)
                => (TClient)new TypedClient<TClient>(manager, hub, connectionIds).GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                _manager.Send(_hub, call.MethodName, call.Args, _connectionIds);
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
