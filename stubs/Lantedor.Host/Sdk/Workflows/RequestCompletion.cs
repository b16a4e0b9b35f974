// Stand-in for the platform SDK's completion of an asynchronous request: the handler ends it with a result or an error (Lantedor.Sdk.Workflows.RequestCompletion).
using System;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Workflows
{
    public class RequestCompletion<TResult>
    {
        private readonly TaskCompletionSource<TResult> m_completion = new TaskCompletionSource<TResult>();

        public Task<TResult> Task => m_completion.Task;

        public void Complete(TResult result) => m_completion.TrySetResult(result);

        public void Fail(Exception exception) => m_completion.TrySetException(exception);
    }
}
