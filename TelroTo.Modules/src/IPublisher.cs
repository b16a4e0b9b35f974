using System;

using TelroTo.Modules.EventHandlers;
using TelroTo.Modules.Messages;

namespace TelroTo.Modules
{
    /// <summary>
    /// Message publisher.
    /// </summary>
    public interface IPublisher
    {
        #region Events.

        /// <summary>
        /// The message published event.
        /// </summary>
        event EventHandler<MessageEventArgs> MessagePublished;

        #endregion Events.

        #region Methods.

        /// <summary>
        /// Publish a message to all subscribers.
        /// </summary>
        /// <param name="message">The message.</param>
        void Publish(IMessage message);

        #endregion Methods.
    }
}
