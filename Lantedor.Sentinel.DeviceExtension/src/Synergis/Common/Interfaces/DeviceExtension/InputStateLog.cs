/*
 * Holds one logged input-state record for a unit: when it happened, which device it came from, and
 * either an event type or the input state reached.
 */
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DeviceExtension
{
	public class InputStateLog
	{
		public Guid Unit { get; set; }
		public EventType EventType { get; set; }
		public DateTime EventTimestamp { get; set; }
		public string DeviceUniqueId { get; set; }
		public InputState InputState { get; set; }
		public InputStateLog()
		{
		}

		/// <summary>
		/// InputState is not assigned here, so it keeps its default value.
		/// </summary>
		public InputStateLog(Guid unit, EventType eventType, DateTime eventTimestamp, string deviceUniqueId = null)
		{
			Unit = unit;
			EventType = eventType;
			EventTimestamp = eventTimestamp;
			DeviceUniqueId = deviceUniqueId;
		}

		public InputStateLog(Guid unit, DateTime eventTimestamp, string deviceUniqueId, InputState inputState)
		{
			// EventType gets its type's default value here; only the other constructor accepts
			// one.
			EventType = default(EventType);
			Unit = unit;
			EventTimestamp = eventTimestamp;
			DeviceUniqueId = deviceUniqueId;
			InputState = inputState;
		}
	}
}
