// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): each client call a hub context (or a
// hub's Clients) makes is handed to the Sent event, from which the host (Hubs.HubDispatcher) delivers it
// to the connections of that hub.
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

        /// <summary>The clients a hub of the given type sees while it serves the caller's connection.</summary>
        internal object CallerClients(Type clientType, string hub, string callerId)
        {
            var create = clientType == typeof(object)
                ? (Func<IList<string>, object>)(ids => new DynamicClient(this, hub, ids))
                : ids => typeof(TypedClient<>).MakeGenericType(clientType)
                    .GetMethod(nameof(TypedClient<object>.Create)).Invoke(null, new object[] { this, hub, ids });
            return Activator.CreateInstance(typeof(Connections<>).MakeGenericType(clientType), hub,
                (Func<IList<string>, object>)(ids => create(ids)), callerId);
        }

        internal void Send(string hub, string method, object[] args, IList<string> connectionIds)
            => Sent?.Invoke(new HubInvocation { Hub = hub, Method = method, Args = args, ConnectionIds = connectionIds });

        private sealed class HubContext : IHubContext
        {
            public HubContext(ConnectionManager manager, string hub)
            {
                Clients = new Connections<object>(hub, ids => new DynamicClient(manager, hub, ids), null);
            }

            public IHubConnectionContext<dynamic> Clients { get; }
        }

        private sealed class HubContext<TClient> : IHubContext<TClient> where TClient : class
        {
            public HubContext(ConnectionManager manager, string hub)
            {
                Clients = new Connections<TClient>(hub, ids => TypedClient<TClient>.Create(manager, hub, ids), null);
            }

            public IHubConnectionContext<TClient> Clients { get; }
        }

        /// <summary>
        /// Unlike SignalR's client contexts, these offer no Group, Groups, User, Users, AllExcept,
        /// Others, OthersInGroup or CallerState.
        /// </summary>
        private sealed class Connections<TClient> : IHubCallerConnectionContext<TClient>
        {
            private readonly Func<IList<string>, object> _create;
            private readonly string _callerId;

            public Connections(string hub, Func<IList<string>, object> create, string callerId)
            {
                _create = create;
                _callerId = callerId;
            }

            public TClient Caller => Create(new List<string> { _callerId });

            public TClient All => Create(null);
            public TClient Client(string connectionId) => Create(new List<string> { connectionId });
            public TClient Clients(IList<string> connectionIds) => Create(connectionIds.ToList());

            private TClient Create(IList<string> connectionIds) => (TClient)_create(connectionIds);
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
                // SignalR's proxy returns a Task for each client call; here the call gives null,
                // and the message has reached Sent before it returns.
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
                // Unlike SignalR's typed clients, which require every method to return Task and
                // return one, any method is accepted and gives null.
                _manager.Send(_hub, call.MethodName, call.Args, _connectionIds);
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
