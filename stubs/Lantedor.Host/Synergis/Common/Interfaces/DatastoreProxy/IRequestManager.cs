// Stand-in for the host platform's request manager: sends a request to an entity (a role) and awaits its answer.
using System;
using System.Threading.Tasks;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IRequestManager
    {
        Task<TResponse> SendRequestAsync<TResponse>(Guid recipient, object request, TimeSpan timeout);

        IAsyncResult BeginSendRequest<TRequest>(Guid recipient, TRequest request, AsyncCallback callback, object state);

        TResponse EndSendRequest<TResponse>(IAsyncResult asyncResult);

        /// <summary>As the form with a timeout, with the proxy's default timeout.</summary>
        Task<TResponse> SendRequestAsync<TResponse>(Guid recipient, object request);
    }
}
