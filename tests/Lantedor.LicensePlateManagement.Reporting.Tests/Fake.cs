using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Lantedor.LicensePlateManagement.Reporting.Tests
{
    /// <summary>A test fake of a host interface: properties keep what is set; any other call is answered by the given function (default value when it gives null).</summary>
    internal sealed class Fake<T> : RealProxy where T : class
    {
        private readonly Func<string, object[], object> m_answer;
        private readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

        private Fake(Func<string, object[], object> answer) : base(typeof(T)) => m_answer = answer;

        public static T Of(Func<string, object[], object> answer = null) => (T)new Fake<T>(answer ?? ((n, a) => null)).GetTransparentProxy();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var name = call.MethodName;
            object result;
            if (name.StartsWith("set_"))
            {
                m_properties[name.Substring(4)] = call.InArgs[0];
                result = null;
            }
            else if (!name.StartsWith("get_") || !m_properties.TryGetValue(name.Substring(4), out result))
            {
                result = m_answer(name, call.InArgs);
            }
            var returnType = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
            if (result == null && returnType.IsValueType && returnType != typeof(void))
                result = Activator.CreateInstance(returnType);
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}
