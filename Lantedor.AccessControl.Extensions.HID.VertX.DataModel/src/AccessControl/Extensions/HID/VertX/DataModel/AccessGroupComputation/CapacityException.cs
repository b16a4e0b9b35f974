using System;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation
{
    /// <summary>
    /// Thrown when a capacity limit is exceeded.
    /// </summary>
    public class CapacityException: Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CapacityException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public CapacityException(string message) : base(message)
        {
        }
    }
}
