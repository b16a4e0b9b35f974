using System;
using TelroTo.Business.Model.MasterMessages;

namespace TelroTo.Business.SignalRProxy
{
    /// <summary>A message the master update service sent this slave to execute.</summary>
    public class ExecuteMessageEventArgs : EventArgs
    {
        public ExecuteMessageEventArgs(Message message)
        {
            Message = message;
        }

        public Message Message { get; }
    }
}
