using System.Text.RegularExpressions;

using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;

namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// This class provides the parameters for reading the available memory of the Edge.
    /// </summary>
    /// <seealso cref="Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers.TelnetCommand" />
    internal class TelnetCommandMemoryExpansionType : TelnetCommand
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetCommandMemoryExpansionType"/> class. 
        /// </summary>
        public TelnetCommandMemoryExpansionType() : base("df -k") { }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the type of the memory expansion.
        /// </summary>
        /// <value>
        /// The type of the memory expansion.
        /// </value>
        public ExpansionType MemoryExpansionType
        {
            get;
            private set;
        }

        #endregion

        #region Overrides of TelnetCommand

        /// <summary>
        /// Sets the response.
        /// </summary>
        /// <param name="response">The response</param>
        protected override void SetResponse(string response)
        {
            // Two possibilities when using df
            // None (flash3 not existing): Used on 4C when the flash3 is not implemented
            if (Regex.IsMatch(response, "Filesystem\\s*1k-blocks\\s*Used\\s*Available\\s*Use%\\s*Mounted on", RegexOptions.Singleline))
            {
                foreach (string blocks in response.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    // Only the /dev/flash3 line is examined. If it is absent, the expansion type
                    // keeps its default value.
                    if (blocks.StartsWith("/dev") && blocks.StartsWith("/dev/flash3")) // Fast memory block
                    {
                        // A null separator array splits on any whitespace, so tabs and runs of
                        // spaces both work here.
                        string[] elements = blocks.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
                        try
                        {
                            // Column 1 is the total size in 1k blocks. For example 40000 gives X2,
                            // 20000 gives X1, and 16000 or less leaves the value unchanged.
                            int blockSizeValue = int.Parse(elements[1]);

                            if (blockSizeValue > 32000)
                            {
                                MemoryExpansionType = ExpansionType.X2;
                            }
                            else if (blockSizeValue > 16000)
                            {
                                MemoryExpansionType = ExpansionType.X1;
                            }
                        }
                        catch { }
                    }
                }
            } // First step: memory cards using ubifs
            else if (Regex.IsMatch(response, "Filesystem\\s*1K-blocks\\s*Used\\s*Available\\s*Use%\\s*Mounted on", RegexOptions.Singleline))
            {
                foreach (string blocks in response.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    // Any ubi0 line marks the X4 type, whatever its size, and the ubi0:transfer
                    // line counts too.
                    if (blocks.StartsWith("ubi0")) // Fast expansion card block
                    {
                        MemoryExpansionType = ExpansionType.X4;
                    }
                }
            }
            base.SetResponse(response);
        }
        #endregion
    }
}
