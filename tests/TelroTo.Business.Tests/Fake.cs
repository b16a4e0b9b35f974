using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace TelroTo.Business.Tests
{
    /// <summary>
    /// A test double of an interface: members answer from the handlers the test sets by member name
    /// (property getters as "get_X"), property values set through it are kept, events are accepted,
    /// and everything else returns the type's default. Calls are recorded.
    /// </summary>
    internal sealed class Fake<T> : RealProxy where T : class
    {
        private readonly Dictionary<string, Func<object[], object>> _handlers = new Dictionary<string, Func<object[], object>>();
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
        public List<string> Calls { get; } = new List<string>();

        public Fake() : base(typeof(T))
        {
        }

        public T Object => (T)GetTransparentProxy();

        public Fake<T> On(string member, Func<object[], object> handler)
        {
            _handlers[member] = handler;
            return this;
        }

        public Fake<T> Set(string property, object value)
        {
            _properties[property] = value;
            return this;
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var name = call.MethodName;
            lock (Calls) Calls.Add(name);
            object result = null;
            if (_handlers.TryGetValue(name, out var handler))
            {
                result = handler(call.Args);
            }
            else if (name.StartsWith("set_"))
            {
                _properties[name.Substring(4)] = call.Args[0];
            }
            else if (name.StartsWith("get_") && _properties.TryGetValue(name.Substring(4), out var value))
            {
                result = value;
            }
            else
            {
                var returnType = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                if (returnType != typeof(void) && returnType.IsValueType)
                {
                    result = Activator.CreateInstance(returnType);
                }
            }
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}
