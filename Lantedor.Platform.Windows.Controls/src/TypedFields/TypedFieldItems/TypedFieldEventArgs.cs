using System;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// Typed Field Event arguments.
    /// </summary>
    public class TypedFieldEventArgs : EventArgs
    {
        /// <summary>
        /// Empty EventArgs.
        /// </summary>
        public static TypedFieldEventArgs Empty = new TypedFieldEventArgs(null);
        
        /// <summary>
        /// New value for the event arguments.
        /// </summary>
        public TypedFieldItem Value { get; private set; }
        
        /// <summary>
        /// Internal so only this assembly raises the event; the Empty instance carries a null
        /// Value.
        /// </summary>
        internal TypedFieldEventArgs(TypedFieldItem newValue)
        {
            Value = newValue;
        }
    }
}
