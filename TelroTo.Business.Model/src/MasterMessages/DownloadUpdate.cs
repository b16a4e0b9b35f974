/*
 * Concrete Update subtype that adds no members; only its type distinguishes it.
 */
namespace TelroTo.Business.Model.MasterMessages
{
	public class DownloadUpdate : Update
	{
	}
}
