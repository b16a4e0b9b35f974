/*
 * Declares callbacks keyed by Guid: an id is added, a typed result is set, and the payload is
 * awaited with a TimeSpan timeout. Both generic methods restrict T to reference types.
 */
using System;
using System.Threading.Tasks;
using TelroTo.Business.Model.Callbacks;

namespace TelroTo.Business.Managers
{
    public interface ICallbackManager
    {
        bool TryAddAsyncCallback(Guid callbackId);
        bool TrySetAsyncCallbackResult<T>(AsyncCallback<T> asyncCallbackResult) where T : class;
        Task<T> GetCallbackPayloadAsyncOrDefault<T>(Guid callbackId, TimeSpan timeout) where T : class;
    }
}
