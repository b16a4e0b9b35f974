namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
	/// <summary>
	/// Enum for the different input states. Can be used as input and output
	/// </summary>
	public enum InputState
	{
		/// <summary>
		/// Off/trouble state
		/// </summary>
		OffTrouble,
		
		/// <summary>
		/// Trouble state specifically wired to support the tamper functionality
		/// </summary>
		Trouble,
		
		/// <summary>
		/// The normal state
		/// </summary>
		Normal = 2,
		
		/// <summary>
		/// The active state
		/// </summary>
		Active
	}
}
