using System;

namespace TelroTo.Business.Model.SecurityCenterRest
{
	/// <summary>
	/// Limits how often a REST address is rechecked; safe to share across threads through the lock.
	/// </summary>
	public class RestUriStatus
	{
		private DateTime _lastRecheckRequired;
		private readonly object _lock = new object();


		public RestUriStatus()
		{
			_lastRecheckRequired = DateTime.MinValue;
		}


		/// <summary>
		/// Returns true at most once per 10 seconds and restarts the window on each true result,
		/// e.g. calls at 0s, 5s and 11s give true, false, true.
		/// </summary>
		public bool IsRecheckRequired()
		{
			lock (_lock)
			{
				var utcNow = DateTime.UtcNow;

				// We must recheck the uri if it has been more than X seconds since the last check.
				var require = (utcNow - _lastRecheckRequired).TotalSeconds > 10;

				if (require)
				{
					_lastRecheckRequired = utcNow;
				}

				return require;
			}
		}
	}
}
