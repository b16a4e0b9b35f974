/*
 * Token fields kept as plain strings: audience, issuer and signing certificate, plus a sequence of
 * Claim entries.
 */
using System.Collections.Generic;

namespace TelroTo.Business.Model.SecurityCenterRest
{
	public class RawTokenDetails
	{
		public string Audience { get; set; }

		public string Issuer { get; set; }

		public IEnumerable<Claim> Claims { get; set; }

		public string SigningCertificate { get; set; }
	}
}
