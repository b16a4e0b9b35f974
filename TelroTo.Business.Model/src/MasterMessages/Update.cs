/*
 * Abstract update entry with a numeric id and a class name string.
 */
namespace TelroTo.Business.Model.MasterMessages
{
	public abstract class Update
	{
		public string ClassName { get; set; }

		public int Id { get; set; }
	}
}
