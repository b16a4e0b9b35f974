/*
 * Event payload with two read-only flags, set once by the constructor, for a download-completed
 * event.
 */
using System;

namespace TelroTo.Business.Model.Events
{
	public class AllDownloadCompletedEventArgs : EventArgs
	{
		public bool AutoUpdate { get; private set; }

		public bool Install { get; private set; }

		public AllDownloadCompletedEventArgs(bool autoUpdate, bool install)
		{
			AutoUpdate = autoUpdate;
			Install = install;
		}
	}
}
