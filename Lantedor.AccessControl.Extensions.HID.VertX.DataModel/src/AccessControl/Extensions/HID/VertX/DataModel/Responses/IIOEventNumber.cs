namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
	/// <summary>
	/// Interface that allows identification of an event based on his IO event number
	/// </summary>
	public interface IIOEventNumber
	{
		/// <summary>
		/// Returns the IO event number of this event
		/// </summary>
		uint IOEventNumber { get; }
	}
}
