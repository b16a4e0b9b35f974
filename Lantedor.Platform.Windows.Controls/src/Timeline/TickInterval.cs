using System.Reflection;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    /// <summary>
    /// Represents a structure of major and minor ticks depending on the input paramlters.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public struct TickInterval
    {
        /// <summary>
        /// Minor tick interval in milliseconds; the constructor stores both values without checking
        /// them.
        /// </summary>
        private int m_nMilliSec;
        private int m_nMajorTick;

        /// <summary>
        /// Gets the major tick.
        /// </summary>
        public int MajorTick => m_nMajorTick;

        /// <summary>
        /// Gets the minor tick in milli seconds.
        /// </summary>
        public int MilliSec => m_nMilliSec;

        /// <summary>
        /// Initializes a new instance of the <see cref="TickInterval"/> struct.
        /// </summary>
        /// <param name="nMilliSec">The tick in milli seconds.</param>
        /// <param name="nMajorTick">The major tick.</param>
        public TickInterval(int nMilliSec, int nMajorTick)
        {
            m_nMilliSec = nMilliSec;
            m_nMajorTick = nMajorTick;
        }
    }
}
