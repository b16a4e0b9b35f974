using System;
using System.Runtime.Serialization;

namespace Lantedor.Sdk.Media.Extension.Contract
{
    /// <summary>
    /// EventArgs that stores a custom message.
    /// </summary>
    [DataContract]
    public class CustomMessageEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets the <see cref="CustomMessage"/>.
        /// </summary>
        [DataMember]
        public CustomMessage Message { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of a <see cref="CustomMessageEventArgs"/>.
        /// </summary>
        /// <param name="message">The message associated with the event.</param>
        public CustomMessageEventArgs(CustomMessage message)
        {
            Message = message;
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="CustomMessageEventArgs"/>.
        /// </summary>
        public CustomMessageEventArgs()
        {
        }

        #endregion
    }
}
