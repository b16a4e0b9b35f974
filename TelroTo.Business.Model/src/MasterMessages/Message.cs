/*
 * Base message whose Id each derived message type shown fixes to its own constant.
 */
using System;

namespace TelroTo.Business.Model.MasterMessages
{
	public abstract class Message
	{
		public Guid Id { get; set; }

		public Guid RequestId { get; set; }
	}
}
