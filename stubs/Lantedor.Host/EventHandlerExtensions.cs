// Stand-in for the host platform's event helpers.
using System;

namespace Lantedor
{
    public static class EventHandlerExtensions
    {
        /// <summary>Raises the event if anyone listens.</summary>
        public static void Raise<T>(this EventHandler<T> handler, object sender, T args) => handler?.Invoke(sender, args);
    }
}
