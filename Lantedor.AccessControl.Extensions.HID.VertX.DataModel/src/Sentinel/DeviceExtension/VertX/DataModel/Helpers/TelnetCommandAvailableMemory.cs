using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// This class provides the parameters for reading the available memory of the Edge.
    /// </summary>
    /// <seealso cref="Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers.TelnetCommand" />
    internal class TelnetCommandAvailableMemory : TelnetCommand
    {
        #region Properties
        /// <summary>
        /// Gets the available memory.
        /// </summary>
        /// <value>
        /// The available memory.
        /// </value>
        public List<KeyValuePair<string, int>> AvailableMemory
        {
            get
            {
                lock (m_availableMemory)
                {
                    // Callers get a snapshot copy, so later responses never change a list they
                    // already hold.
                    return new List<KeyValuePair<string, int>>(m_availableMemory); // return a copy of the list
                }
            }
        }

        private List<KeyValuePair<string, int>> m_availableMemory = new List<KeyValuePair<string, int>>();
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetCommandAvailableMemory"/> class. 
        /// </summary>
        public TelnetCommandAvailableMemory() : base("df -k") { }
        #endregion

        #region Overrides of TelnetCommand

        /// <summary>
        /// Sets the response.
        /// </summary>
        /// <param name="response">The response</param>
        protected override void SetResponse(string response)
        {
            // The whole parse and the base call run under the same lock the AvailableMemory getter
            // takes, so a reader never sees a half-filled list. Entries are only appended, so a
            // second response adds to the first.
            lock (m_availableMemory)
            {
                // Two possibilities when using df
                // First step: Used to read logos, it contains fast memory block
                if (Regex.IsMatch(response, "Filesystem\\s*1k-blocks\\s*Used\\s*Available\\s*Use%\\s*Mounted on", RegexOptions.Singleline))
                {
                    foreach (string blocks in response.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
                    {
                        // Only /dev lines count here, and /dev/flash4 is left out on purpose. The
                        // prefix test also skips any other line starting "/dev/flash4", such as
                        // "/dev/flash40".
                        if (blocks.StartsWith("/dev") && !blocks.StartsWith("/dev/flash4")) // Not fast memory block
                        {
                            string[] elements = blocks.Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
                            // Column 3 is the Available figure in kilobytes, for example
                            // "/dev/flash2 8192 2048 6144 0% /mnt" gives the pair ("/dev/flash2",
                            // 6144). A short or non-numeric line throws here, and nothing catches
                            // it.
                            KeyValuePair<string, int> blockValue = new KeyValuePair<string, int>(elements[0], int.Parse(elements[3]));
                            m_availableMemory.Add(blockValue);
                        }
                    }
                } // Second step: memory cards using ubifs
                else if (Regex.IsMatch(response, "Filesystem\\s*1K-blocks\\s*Used\\s*Available\\s*Use%\\s*Mounted on", RegexOptions.Singleline))
                {
                    foreach (string blocks in response.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
                    {
                        // Only ubi0 volumes are kept, and ubi0:transfer is left out, so its space
                        // never counts toward the reported free memory.
                        if (blocks.StartsWith("ubi0") && !blocks.StartsWith("ubi0:transfer")) // Not write buffer memory block
                        {
                            string[] elements = blocks.Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
                            KeyValuePair<string, int> blockValue = new KeyValuePair<string, int>(elements[0], int.Parse(elements[3]));
                            m_availableMemory.Add(blockValue);
                        }
                    }
                }

                base.SetResponse(response);
            }
        }
        #endregion
    }
}
