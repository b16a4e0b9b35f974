namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
	/// <summary>
	/// Interface that is given to all responses that support getting the unique ID from ident or access
	/// </summary>
	public interface IUniqueIdProvider
	{
		/// <summary>
		/// Unique ID as stored by the unit
		/// </summary>
		uint UniqueId { get; }
	}
}
