/*
 * Update subtype with no added members; its type is its only distinction.
 */
namespace TelroTo.Business.Model.MasterMessages
{
	public class MandatoryUpdate : Update
	{
	}
}
