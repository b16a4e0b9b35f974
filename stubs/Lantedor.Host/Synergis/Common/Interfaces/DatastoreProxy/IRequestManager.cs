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
    }
}
