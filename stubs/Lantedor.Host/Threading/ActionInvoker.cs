// Stand-in for the host platform's threading library: where an action runs.
using System;
using System.Threading.Tasks;

namespace Lantedor.Threading
{
    public abstract class ActionInvoker
    {
        /// <summary>Runs the action on the calling thread.</summary>
        public static readonly ActionInvoker Inline = new InlineInvoker();

        /// <summary>Runs the action on a thread-pool thread.</summary>
        public static readonly ActionInvoker ThreadPool = new ThreadPoolInvoker();

        public abstract void Invoke(Action action);

        private sealed class InlineInvoker : ActionInvoker
        {
            public override void Invoke(Action action) => action();
        }

        private sealed class ThreadPoolInvoker : ActionInvoker
        {
            public override void Invoke(Action action) => Task.Run(action);
        }
    }
}
