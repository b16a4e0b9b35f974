using System;

using TelroTo.Common.Logging;

using TelroTo.Modules.EventHandlers;
using TelroTo.Modules.Messages;

namespace TelroTo.Modules
{
    /// <summary>
    /// Message publisher shared by the modules' services: a published message goes to every
    /// subscribed handler, on the publishing thread.
    /// </summary>
    public class Publisher : IPublisher
    {
        private readonly ILoggerHelper _logger;
        private readonly object _lock = new object();
        private EventHandler<MessageEventArgs> _messagePublished;

        /// <summary>
        /// Initializes a new instance of the <see cref="Publisher"/> class.
        /// </summary>
        /// <param name="logHelperFactory">The log helper factory.</param>
        public Publisher(ILogHelperFactory logHelperFactory)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(Publisher));
        }

        /// <summary>
        /// The message published event.
        /// </summary>
        public event EventHandler<MessageEventArgs> MessagePublished
        {
            add { lock (_lock) { _messagePublished += value; } }
            remove { lock (_lock) { _messagePublished -= value; } }
        }

        /// <summary>
        /// Publish a message to all subscribers. A subscriber that throws is logged and does not
        /// keep the message from the others.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Publish(IMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            EventHandler<MessageEventArgs> handlers;
            lock (_lock)
            {
                handlers = _messagePublished;
            }

            if (handlers == null)
            {
                return;
            }

            var args = new MessageEventArgs(message);
            foreach (EventHandler<MessageEventArgs> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(this, args);
                }
                catch (Exception exception)
                {
                    _logger.TraceError(exception, "An error occurred while delivering a message (Id={0}, Subscriber={1})", message.Id, handler.Target?.GetType().FullName);
                }
            }
        }
    }
}
