/*
 * Version 1 cleanup settings; every field is nullable, so an unset value is null rather than zero.
 */
using System;

namespace TelroTo.Business.Model.Serialization.CoreSettings.Cleanup.V1
{
	[VersionedCoreCleanupSettingsSerializable(Version = 1)]
	public class CoreCleanupSettings
	{
		public int? MinScheduleCleanupTimeout { get; set; }

		public int? MaxScheduleCleanupTimeout { get; set; }

		public int? UpdateRequestExpiryDays { get; set; }
	}
}
