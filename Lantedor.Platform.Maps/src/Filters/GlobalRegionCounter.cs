using Lantedor.Platform.Maps.MapObjects;

namespace Lantedor.Platform.Maps.Filters
{
    /// <summary>
    /// This class tells the number of regions.
    /// </summary>
    public class GlobalRegionCounter
    {
        static readonly object CountLock = new object();
        private static int s_count;
        /// <summary>
        /// Number of regions
        /// </summary>
        public static int Count
        {
            set
            {
                lock (CountLock)
                {
                    // Negative values are stored as zero, so a subtraction that overshoots, such
                    // as 3 minus 5, leaves the count at 0.
                    s_count = (value < 0) ? 0 : value;
                }
            }
            get
            {
                lock (CountLock)
                {
                    return s_count;
                }
            }
        }
    }
}
