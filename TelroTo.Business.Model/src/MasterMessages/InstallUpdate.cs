/*
 * Update subtype with no members of its own; InstallSecurityCenterUpdate derives from it.
 */
namespace TelroTo.Business.Model.MasterMessages
{
	public class InstallUpdate : Update
	{
	}
}
