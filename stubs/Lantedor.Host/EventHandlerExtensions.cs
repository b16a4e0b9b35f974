// Stand-in for the host platform's event helpers.
using System;

namespace Lantedor
{
    public static class EventHandlerExtensions
    {
        /// <summary>Raises the event if anyone listens.</summary>
        public static void Raise<T>(this EventHandler<T> handler, object sender, T args) => handler?.Invoke(sender, args);

        /// <summary>
        /// Calls each listener in turn; a listener that throws is logged and the others still run.
        /// </summary>
        public static void RaiseWithExceptionHandling<T>(this EventHandler<T> handler, object sender, T args)
        {
            if (handler == null)
                return;
            foreach (EventHandler<T> listener in handler.GetInvocationList())
            {
                try
                {
                    listener(sender, args);
                }
                catch (Exception ex)
                {
                    Lantedor.Diagnostics.Logging.GlobalLogManager.GetClassLogger(typeof(EventHandlerExtensions))
                        .TraceError(ex, "An event listener failed");
                }
            }
        }

        /// <summary>Raises the event if anyone listens.</summary>
        public static void Raise(this EventHandler handler, object sender, EventArgs args) => handler?.Invoke(sender, args);

        /// <summary>Raises the event with no data.</summary>
        public static void Raise(this EventHandler handler, object sender) => handler?.Invoke(sender, EventArgs.Empty);
    }
}
