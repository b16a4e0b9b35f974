using System;

using TelroTo.Modules.Messages;

namespace TelroTo.Modules.EventHandlers
{
    /// <summary>
    /// Message event arguments.
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets the message.
        /// </summary>
        public IMessage Message { get; private set; }

        #endregion Properties

        #region Constructors.

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public MessageEventArgs(IMessage message)
        {
            // The message is stored as given, and null is not rejected.
            this.Message = message;
        }

        #endregion Constructors.
    }
}
