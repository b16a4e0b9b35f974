using System;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// BoolEventArgs
    /// </summary>
    public class BoolEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value"></param>
        public BoolEventArgs(bool value)
        {
            // Value has a public setter, so a handler can change it after construction.
            Value = value;
        }

        /// <summary>
        /// Value to store
        /// </summary>
        public bool Value { get; set; }
    }
}
