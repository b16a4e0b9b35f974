// Stand-in for the host platform's workaround for WPF's render-bitmap memory pressure (it forces a collection before a large bitmap is made).
using System;

namespace Lantedor.Diagnostics
{
    public static class MemoryPressureHacking
    {
        /// <summary>Collects the memory released bitmaps still hold, so the next bitmap does not wait for it.</summary>
        public static void ResetTimers()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
