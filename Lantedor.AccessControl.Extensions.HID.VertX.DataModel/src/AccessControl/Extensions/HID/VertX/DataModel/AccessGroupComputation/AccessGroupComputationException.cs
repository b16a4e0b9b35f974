using System;
using EtwLog;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation
{
    /// <summary>
    /// Thrown when something goes wrong during the building phase.
    /// </summary>
    public class AccessGroupComputationException : Exception
    {
        /// <summary>
        /// The message is passed through to Exception unchanged. This type adds no extra data, so
        /// the message text is the only detail a catcher gets.
        /// </summary>
        public AccessGroupComputationException(string message) : base(message)
        {
        }
    }
}
