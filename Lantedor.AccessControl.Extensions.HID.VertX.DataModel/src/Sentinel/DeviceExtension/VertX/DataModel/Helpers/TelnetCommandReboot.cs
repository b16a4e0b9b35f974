using System.Text;
using System.Text.RegularExpressions;

namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// This class provides the parameters for only restarting the Edge.
    /// </summary>
    /// <seealso cref="TelnetCommand" />
    internal class TelnetCommandReboot : TelnetCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetCommandReboot"/> class. 
        /// </summary>
        public TelnetCommandReboot() : base("/sbin/reboot") { }

        /// <summary>
        /// Process the data received on the socket.
        /// </summary>
        /// <param name="dataBuffer">The data buffer which contains the data received on the socket.</param>
        /// <param name="dataLength">Length of the data buffer.</param>
        /// <param name="traceData">A <see cref="T:System.String" /> containing the data to trace.</param>
        /// <returns></returns>
        public override bool ProcessReceivedData(byte[] dataBuffer, int dataLength, out string traceData)
        {
            // Needed since the expected prompt is not received after issueing the reboot command.
            string mergedBuffers = Encoding.ASCII.GetString(dataBuffer, 0, dataLength);
            // The device stops its processes instead of showing a prompt, so seeing this shutdown
            // banner counts as completion.
            Match match = Regex.Match(mergedBuffers, @"Sending SIGTERM to all processes", RegexOptions.Singleline);

            traceData = string.Empty;

            if (match.Success)
            {
                traceData = mergedBuffers;
                // The reboot has no useful output, so an empty response still finishes the command
                // through the base handling.
                SetResponse(string.Empty);
                return true;
            }
            else
            {
                // Returning false asks the caller to keep receiving. Data builds up in the
                // caller's buffer until the banner appears.
                return false;
            }
        }
    }
}
