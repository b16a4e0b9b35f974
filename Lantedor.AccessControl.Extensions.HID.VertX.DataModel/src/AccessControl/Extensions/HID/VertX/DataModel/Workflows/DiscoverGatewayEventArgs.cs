using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows
{
    /// <summary>
    /// Event args of discover event.
    /// </summary>

    public class DiscoverGatewayEventArgs : System.EventArgs
    {
        /// <summary>
        /// Backing field of GatewayInfo property
        /// </summary>

        readonly GatewayInfo m_oGatewayInfo;

        /// <summary>
        /// Backing field of Interfaces property
        /// </summary>

        readonly DiscoverInterfaces m_oInterfaces;

        /// <summary>
        /// Gets the information about the gateway.
        /// </summary>

        public GatewayInfo GatewayInfo
        {
            // Set only in the constructor. It can be null if the caller passed null.
            get
            {
                return m_oGatewayInfo;
            }
        }

        /// <summary>
        /// Gets the list of interfaces connected to the gateway.
        /// </summary>

        public DiscoverInterfaces Interfaces
        {
            // Set only in the constructor. It is not copied here, so the listener sees the
            // caller's instance.
            get
            {
                return m_oInterfaces;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the gateway was discover successfully.
        /// It means we were able to retrieve details about the gateway.
        /// </summary>

        public bool WasSuccessfullyProcessed { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoverGatewayEventArgs"/> class.
        /// </summary>
        /// <param name="oInterfaces">Interfaces property.</param>
        /// <param name="oGatewayInfo">Gateway info property.</param>

        public DiscoverGatewayEventArgs(DiscoverInterfaces oInterfaces, GatewayInfo oGatewayInfo)
        {
            // Both values are fixed at construction. Only WasSuccessfullyProcessed can change
            // afterwards, so a listener can set it to report back to the raiser.
            m_oInterfaces = oInterfaces;
            m_oGatewayInfo = oGatewayInfo;
        }
    }
}
