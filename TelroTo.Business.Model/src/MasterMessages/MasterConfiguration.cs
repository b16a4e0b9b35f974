/*
 * Configuration snapshot carried by SetConfigurationMessage, grouping the system id, collection
 * policy, two disable flags, download and log settings, a proxy list and a hashed password; none
 * of it is validated here.
 */
using TelroTo.Common;
using System.Collections.Generic;

namespace TelroTo.Business.Model.MasterMessages
{
	public class MasterConfiguration
	{
		public string SystemId { get; set; }

		public CollectionPolicy CollectionPolicy { get; set; }

		public bool DisableAutoUpdate { get; set; }

		public bool DisableWebInterfaceExternally { get; set; }

		public DownloadConfiguration DownloadConfiguration { get; set; }

		public LogConfiguration LogConfiguration { get; set; }

		public List<Proxy> Proxies { get; set; }

		public string HashedPassword { get; set; }
	}
}
