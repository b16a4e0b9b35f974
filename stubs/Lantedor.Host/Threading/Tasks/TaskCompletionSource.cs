// Stand-in for the host platform's non-generic task completion source.
using System;
using System.Threading.Tasks;

namespace Lantedor.Threading.Tasks
{
    public class TaskCompletionSource
    {
        private readonly TaskCompletionSource<object> m_source = new TaskCompletionSource<object>();

        public Task Task => m_source.Task;

        public bool TrySetResult() => m_source.TrySetResult(null);

        public bool TrySetException(Exception exception) => m_source.TrySetException(exception);
    }
}
