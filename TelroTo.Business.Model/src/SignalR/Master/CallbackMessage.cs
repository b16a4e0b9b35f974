/*
 * Adds a read-only CallbackId to Message; it is set once at construction together with the message
 * id.
 */
using System;

namespace TelroTo.Business.Model.SignalR.Master
{
    public abstract class CallbackMessage : Message
    {
        public Guid CallbackId { get; }

        protected CallbackMessage(Guid callbackId, Guid messageId) : base(messageId)
        {
            CallbackId = callbackId;
        }
    }
}
