/*
 * Version 1 internet checker settings: URL and host name lists plus an integer timeout.
 */
using System.Collections.Generic;

namespace TelroTo.Business.Model.Serialization.InternetCheckerSetting.V1
{
	[VersionedInternetCheckerSettingSerializable(Version = 1)]
	public class InternetCheckerSetting
	{
		public List<string> Urls { get; set; }

		public List<string> HostNames { get; set; }

		public int Timeout { get; set; }
	}
}
