/*
 * Base of the master messages. Each subclass passes Id to name the message kind, while RequestId
 * gets a fresh GUID for every instance.
 */
using System;

namespace TelroTo.Business.Model.SignalR.Master
{
    public abstract class Message
    {
        public Guid Id { get; }

        /// <summary>
        /// Mainly for tracking purpose
        /// </summary>
        public Guid RequestId { get; }

        protected Message(Guid id)
        {
            Id = id;
            RequestId = Guid.NewGuid();
        }
    }
}
