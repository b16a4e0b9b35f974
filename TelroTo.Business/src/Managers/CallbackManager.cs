/*
 * Keeps a registry of pending callbacks keyed by Guid, so one party can wait for a payload that
 * another party delivers later. TryAddAsyncCallback must run first to create a pending
 * TaskCompletionSource for an id. TrySetAsyncCallbackResult completes that source with a payload.
 * GetCallbackPayloadAsyncOrDefault waits for it up to a timeout and then removes the entry. The
 * concurrent dictionary is the only shared state, and failures come back as false or null after
 * being logged.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Force.DeepCloner;
using TelroTo.Business.Model.Callbacks;
using TelroTo.Common.Logging;

namespace TelroTo.Business.Managers
{
    public class CallbackManager : ICallbackManager
    {
        private readonly ILoggerHelper _logger;
        /// <summary>
        /// One pending completion source per callback id; only GetCallbackPayloadAsyncOrDefault
        /// removes entries, whether the wait succeeds or times out.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, TaskCompletionSource<object>> _callbackManager;

        public CallbackManager(ILogHelperFactory logHelperFactory)
        {
            _callbackManager = new ConcurrentDictionary<Guid, TaskCompletionSource<object>>();
            _logger = logHelperFactory.CreateLoggerHelper("CallbackManager");
        }
        public bool TryAddAsyncCallback(Guid callbackId)
        {
            try
            {
                // TryAdd returns false for an id that is already pending and leaves the existing
                // source as it was.
                return _callbackManager.TryAdd(callbackId, new TaskCompletionSource<object>());
            }
            catch (Exception e)
            {
                _logger.TraceError(e, String.Format("Failed to add payload for Callback {0}.", callbackId));
            }

            return false;
        }

        public bool TrySetAsyncCallbackResult<T>(AsyncCallback<T> asyncCallbackResult) where T : class
        {
            if (asyncCallbackResult == null)
            {
                return false;
            }

            try
            {
                // An id that was never added, or was already removed by a finished or timed-out
                // wait, gives false. A second result for the same id makes SetResult throw, which
                // is logged below and also gives false.
                if (_callbackManager.TryGetValue(asyncCallbackResult.Id, out _))
                {
                    _callbackManager[asyncCallbackResult.Id].SetResult(asyncCallbackResult.Payload);
                    return true;
                }
            }
            catch (Exception e)
            {
                _logger.TraceError(e, String.Format("Failed to set payload for Callback {0}.", asyncCallbackResult.Id));
            }

            return false;
        }

        public async Task<T> GetCallbackPayloadAsyncOrDefault<T>(Guid callbackId, TimeSpan timeout) where T : class
        {
            try
            {
                if (_callbackManager.TryGetValue(callbackId, out _))
                {
                    var taskResult = _callbackManager[callbackId].Task;

                    // Whichever finishes first wins; for example, with a 5 s timeout and a payload
                    // set after 2 s, the callback task wins.
                    if (await Task.WhenAny(taskResult, Task.Delay(timeout)) == taskResult)
                    {
                        _callbackManager.TryRemove(callbackId, out _);
                        // The payload is cast with "as", so a payload that is not a T comes back
                        // as null.
                        return await taskResult.DeepClone() as T;
                    }
                    // On timeout the entry is removed and canceled, so a late
                    // TrySetAsyncCallbackResult finds no entry and returns false.
                    _callbackManager.TryRemove(callbackId, out var removedTask);
                    removedTask.SetCanceled();
                }
            }
            catch (Exception e)
            {
                _logger.TraceError(e, String.Format("Failed to get payload for Callback {0}.", callbackId));
            }
            // An unknown id, a timeout and a logged exception all end here with null.
            return await Task.FromResult((T)null);
        }
    }
}
