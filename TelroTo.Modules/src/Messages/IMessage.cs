using System;

namespace TelroTo.Modules.Messages
{
    /// <summary>
    /// Interface for all messages that can be passed between modules.
    /// </summary>
    public interface IMessage
    {
        /// <summary>
        /// Gets the id of the message.
        /// </summary>
        Guid Id { get; }
    }
}
