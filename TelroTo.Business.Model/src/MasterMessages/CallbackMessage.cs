/*
 * Message base adding a CallbackId Guid on top of Id and RequestId.
 */
using System;

namespace TelroTo.Business.Model.MasterMessages
{
	public abstract class CallbackMessage : Message
	{
		public Guid CallbackId { get; set; }
	}
}
