// Stand-in for the host platform's network library: sums of bit rates.
using System.Collections.Generic;

namespace Lantedor.Network
{
    public static class BitRateExtensions
    {
        public static BitRate Sum(this IEnumerable<BitRate> rates)
        {
            var total = new BitRate(0);
            foreach (var rate in rates)
                total += rate;
            return total;
        }
    }
}
