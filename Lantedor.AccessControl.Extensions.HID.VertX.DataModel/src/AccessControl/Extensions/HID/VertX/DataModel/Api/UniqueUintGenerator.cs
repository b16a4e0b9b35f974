using System;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api
{
    /// <summary>
    /// This class is used to get an unique unused number.
    /// </summary>
    public class UniqueUintGenerator
    {
        public UniqueUintGenerator() : this(0)
        {
        }
        private readonly List<uint> m_usedNumbers = new List<uint>();
        private uint m_startNumber;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="startNumber">The start number.</param>
        public UniqueUintGenerator(uint startNumber)
        {
            m_startNumber = startNumber;
        }

        /// <summary>
        /// Gets an unused number.
        /// </summary>
        /// <returns>The number.</returns>
        public uint GetUnusedNumber()
        {
            // Scans upward from the start number, so released numbers are reused lowest first;
            // each call costs O(n²) in the worst case.
            var result = m_startNumber;
            lock (m_usedNumbers)
            {
                while (m_usedNumbers.Contains(result))
                {
                    // Wraps to 0 after uint.MaxValue, which can return a number below the start
                    // number.
                    result++;
                }
                m_usedNumbers.Add(result);
            }
            return result;
        }

        /// <summary>
        /// Releases the number so that it can be used again.
        /// </summary>
        /// <param name="number">The number.</param>
        public void ReleaseNumber(uint number)
        {
            lock (m_usedNumbers)
            {
                // Releasing a number that is not in use does nothing.
                m_usedNumbers.Remove(number);
            }
        }
    }
}
