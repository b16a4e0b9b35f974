/*
 * Declares an asynchronous wait for a given TimeSpan, returned as a Task to await.
 */
using System;
using System.Threading.Tasks;

namespace TelroTo.Business.Helpers
{
    public interface IWaitHelper
    {
        Task WaitAsync(TimeSpan timeSpan);
    }
}
