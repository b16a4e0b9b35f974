/*
 * Type and value string pair, collected in RawTokenDetails.Claims.
 */
namespace TelroTo.Business.Model.SecurityCenterRest
{
	public class Claim
	{
		public string Type { get; set; }

		public string Value { get; set; }
	}
}
