/*
 * Version 1 root type, tagged by its attribute, holding the list of installation requests.
 */
using System.Collections.Generic;

namespace TelroTo.Business.Model.Serialization.InstallationRequests.V1
{
	[VersionedInstallationRequestsSerializable(Version = 1)]
	public class InstallationRequests
	{
		public List<InstallationRequest> InstallationRequestsList { get; set; }
	}
}
