// Stand-in for the platform's event helpers (Lantedor.EventHandlerExtentions.EventHandlerExtensions).
using System;

namespace Lantedor.EventHandlerExtentions
{
    public static class EventHandlerExtensions
    {
        /// <summary>Raises the event if anyone listens.</summary>
        public static void Raise<TEventArgs>(this EventHandler<TEventArgs> handler, object sender, TEventArgs e)
            where TEventArgs : EventArgs
        {
            handler?.Invoke(sender, e);
        }
    }
}
