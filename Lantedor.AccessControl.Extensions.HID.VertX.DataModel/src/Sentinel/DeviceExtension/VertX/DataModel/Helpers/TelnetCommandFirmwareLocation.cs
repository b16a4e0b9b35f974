using System.Collections.Generic;

using Lantedor.AccessControl.Extensions.HID.VertX.Common.DataTypes;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// A specialized Telnet command to send the ls command on the connected Edge
    /// </summary>
    /// <seealso cref="Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers.TelnetCommand" />
    internal class TelnetCommandFirmwareLocation : TelnetCommand
    {
        private Dictionary<BoardType, BoardFirmwareLocation> m_firmwareLocation;
        /// <summary>
        /// Gets the firmware location.
        /// </summary>
        public Dictionary<BoardType, BoardFirmwareLocation> FirmwareLocation
        {
            get
            {
                // Before any response arrives this returns a fresh empty dictionary each time, so
                // changes made to it are lost.
                if (m_firmwareLocation == null)
                {
                    return new Dictionary<BoardType, BoardFirmwareLocation>();
                }

                return m_firmwareLocation;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetCommandFirmwareLocation" /> class.
        /// </summary>
        public TelnetCommandFirmwareLocation() : base("ls /mnt/flash/config/interfaces") { }

        #region Overrides of TelnetCommand
        /// <summary>
        /// Sets the response in the command.
        /// </summary>
        /// <param name="response">The response.</param>
        protected override void SetResponse(string response)
        {
            // The lookup table comes only from the directory names that ls prints. Each new
            // response replaces the earlier table completely.
            m_firmwareLocation = BoardFirmwareLocation.BuildFirmwareLocationFromDirectoryListing(response);

            base.SetResponse(response);
        }
        #endregion
    }
}
