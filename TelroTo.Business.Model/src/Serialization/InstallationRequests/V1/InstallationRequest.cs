/*
 * One V1 request: auto-update and download-only flags, package items, serialization version,
 * timestamp and tool version.
 */
using System;

namespace TelroTo.Business.Model.Serialization.InstallationRequests.V1
{
	public class InstallationRequest
	{
		public bool AutoUpdate { get; set; }

		public bool IsDownloadOnly { get; set; }

		public GpackItems Items { get; set; }

		public int SerializationVersion { get; set; }

		public DateTime Timestamp { get; set; }

		public string UpdateToolVersion { get; set; }
	}
}
