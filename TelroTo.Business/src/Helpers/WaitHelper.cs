using System;
using System.Threading.Tasks;

namespace TelroTo.Business.Helpers
{
    /// <summary>Waits without blocking a thread; callers can be given another IWaitHelper in tests.</summary>
    public class WaitHelper : IWaitHelper
    {
        public Task WaitAsync(TimeSpan timeSpan)
        {
            return Task.Delay(timeSpan);
        }
    }
}
