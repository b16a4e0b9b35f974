using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using System;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows
{
    /// <summary>
    /// Event args indicating input status data has been retrieved.
    /// </summary>
    public class InputStatusRetrievedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Backing field of InputStatus property
        /// </summary>

        readonly InputStatusResponse m_oInputStatus;

        /// <summary>
        /// Gets input status.
        /// </summary>

        public InputStatusResponse InputStatus
        {
            get
            {
                return m_oInputStatus;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InputStatusRetrievedEventArgs"/> class.
        /// </summary>
        /// <param name="oInputStatus">Input status retrieved.</param>

        public InputStatusRetrievedEventArgs(InputStatusResponse oInputStatus)
        {
            // Stored as given. Null is not rejected, so listeners should expect it.
            m_oInputStatus = oInputStatus;
        }
    }
}
