/*
 * Enumeration of change kinds; None comes first, so it is the default zero value.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.UI
{
	public enum ChangeDescription
	{
		None,
		ValueUpdated,
		ChildElementAdded,
		ChildElementRemoved
	}
}
