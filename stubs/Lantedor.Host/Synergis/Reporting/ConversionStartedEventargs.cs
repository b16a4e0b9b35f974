// Stand-in for the host platform's Lantedor.Synergis.Reporting.ConversionStartedEventargs (a result's rows start to be converted for printing or export).
using System;

namespace Lantedor.Synergis.Reporting
{
    public class ConversionStartedEventargs : EventArgs
    {
        public ConversionStartedEventargs(int total)
        {
            Total = total;
        }

        /// <summary>The number of rows to convert.</summary>
        public int Total { get; }
    }
}
