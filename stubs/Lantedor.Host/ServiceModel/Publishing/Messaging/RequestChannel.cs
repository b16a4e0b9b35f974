// Stand-in for the platform's request channel between a media player and the process hosting it (here in-process: a request goes to the handler added for its type) (Lantedor.ServiceModel.Publishing.Messaging.RequestChannel).
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Lantedor.Sdk.Workflows;

namespace Lantedor.ServiceModel.Publishing.Messaging
{
    public class RequestChannel
    {
        private readonly ConcurrentDictionary<Type, Func<object, Task<object>>> m_handlers = new ConcurrentDictionary<Type, Func<object, Task<object>>>();

        public void AddRequestHandler<TRequest>(Action<TRequest> handler)
            => m_handlers[typeof(TRequest)] = request => { handler((TRequest)request); return Task.FromResult<object>(null); };

        public void AddRequestHandler<TRequest, TResult>(Func<TRequest, TResult> handler)
            => m_handlers[typeof(TRequest)] = request => Task.FromResult<object>(handler((TRequest)request));

        public void AddRequestHandler<TRequest, TResult>(Action<TRequest, RequestCompletion<TResult>> handler)
            => m_handlers[typeof(TRequest)] = async request =>
            {
                var completion = new RequestCompletion<TResult>();
                handler((TRequest)request, completion);
                return await completion.Task.ConfigureAwait(false);
            };

        public void RemoveRequestHandler<TRequest>() => m_handlers.TryRemove(typeof(TRequest), out _);

        /// <summary>Sends a request to the handler added for its type; throws when there is none.</summary>
        public IAsyncResult BeginSendRequest<TRequest>(TRequest request, AsyncCallback callback, object state)
        {
            if (!m_handlers.TryGetValue(typeof(TRequest), out var handler))
                throw new InvalidOperationException($"No handler for requests of type {typeof(TRequest).FullName}");

            var result = new TaskCompletionSource<object>(state);
            Task<object> task;
            try
            {
                task = handler(request);
            }
            catch (Exception exception)
            {
                task = Task.FromException<object>(exception);
            }
            task.ContinueWith(t =>
            {
                if (t.IsFaulted)
                    result.TrySetException(t.Exception.InnerExceptions);
                else if (t.IsCanceled)
                    result.TrySetCanceled();
                else
                    result.TrySetResult(t.Result);
                callback?.Invoke(result.Task);
            }, TaskScheduler.Default);
            return result.Task;
        }

        public void EndSendRequest(IAsyncResult asyncResult) => ((Task<object>)asyncResult).GetAwaiter().GetResult();

        public TResult EndSendRequest<TResult>(IAsyncResult asyncResult) => (TResult)((Task<object>)asyncResult).GetAwaiter().GetResult();
    }
}
