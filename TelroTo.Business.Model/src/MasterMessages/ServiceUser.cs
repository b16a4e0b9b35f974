/*
 * User name and password pair, held by InstallSecurityCenterUpdate.
 */
namespace TelroTo.Business.Model.MasterMessages
{
	public class ServiceUser
	{
		public string User { get; set; }

		public string Password { get; set; }
	}
}
