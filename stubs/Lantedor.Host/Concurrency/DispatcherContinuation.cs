// Stand-in for the platform's call-flow step that moves the rest of a call flow onto a dispatcher (Lantedor.Concurrency.DispatcherContinuation).
using System.Windows.Threading;

namespace Lantedor.Concurrency
{
    public class DispatcherContinuation : IContinuation
    {
        private DispatcherContinuation(Dispatcher dispatcher) => Dispatcher = dispatcher;

        /// <summary>The dispatcher the rest of the call flow runs on.</summary>
        public Dispatcher Dispatcher { get; }

        /// <summary>The switch is made when the call flow resumes; nothing to wait for.</summary>
        public bool IsCompleted => true;

        public static DispatcherContinuation Switch(Dispatcher dispatcher) => new DispatcherContinuation(dispatcher);
    }
}
