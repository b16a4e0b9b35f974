/*
 * License result: the system id and whether the license is valid.
 */
namespace TelroTo.Business.Model.SecurityCenterRest
{
	public class LicenseDetails
	{
		public string SystemId { get; set; }
		
		public bool Valid { get; set; }
	}
}
