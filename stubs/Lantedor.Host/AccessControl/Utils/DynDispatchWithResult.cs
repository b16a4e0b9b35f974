// Stand-in for the host platform's type-keyed dispatch table: runs the function registered for the message's runtime type.
using System;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Utils
{
    public class DynDispatchWithResult<TMessage, TArg, TResult>
    {
        private readonly Dictionary<Type, Func<TMessage, TArg, TResult>> m_handlers = new Dictionary<Type, Func<TMessage, TArg, TResult>>();

        public void Add<TSub>(Func<TSub, TArg, TResult> handler) where TSub : TMessage
            => m_handlers[typeof(TSub)] = (message, arg) => handler((TSub)message, arg);

        /// <summary>False when no function is registered for the message's type or one of its base types.</summary>
        public bool Run(TMessage message, TArg arg, out TResult result)
        {
            for (var type = message?.GetType(); type != null; type = type.BaseType)
            {
                if (m_handlers.TryGetValue(type, out var handler))
                {
                    result = handler(message, arg);
                    return true;
                }
            }
            result = default(TResult);
            return false;
        }
    }
}
