/*
 * Immutable event payload pairing an item type with its new update state, both fixed by the
 * constructor.
 */
using TelroTo.Common;
using System;
using TelroTo.Business.Model.Updates;

namespace TelroTo.Business.Model.Events
{
	public class UpdateStateChangedEventArgs : EventArgs
	{
		public GpackItemType GpackItemType { get; }

		public UpdateState State { get; }

		public UpdateStateChangedEventArgs(GpackItemType gpackItemType, UpdateState state)
		{
			GpackItemType = gpackItemType;
			State = state;
		}
	}
}
