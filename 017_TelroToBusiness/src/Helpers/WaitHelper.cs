using System;
using System.Threading.Tasks;

namespace TelroTo.Business.Helpers
{
    /// <summary>Waits without holding a thread.</summary>
    public class WaitHelper : IWaitHelper
    {
        public Task WaitAsync(TimeSpan timeSpan)
        {
            return Task.Delay(timeSpan);
        }
    }
}
