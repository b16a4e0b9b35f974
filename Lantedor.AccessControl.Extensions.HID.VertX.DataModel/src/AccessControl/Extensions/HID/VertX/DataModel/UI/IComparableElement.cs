using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.UI
{
	/// <summary>
	///   An element which supports comparison using Compare
	/// </summary>
	internal interface IComparableElement
	{
		/// <summary>
		/// Compares the given BO item against itself and returns the set of changes
		/// </summary>
		/// <param name="rhs"></param>
		/// <returns></returns>
		IEnumerable<Change> Compare(BODiffer.Element rhs);
	}
}
