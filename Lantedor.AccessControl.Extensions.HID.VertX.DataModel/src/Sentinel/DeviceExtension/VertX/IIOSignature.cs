namespace Lantedor.Sentinel.DeviceExtension.VertX
{
	/// <summary>
	/// Interface that wrap the IOSignature method, will be use by all 
	/// supported interface boards
	/// </summary>
	public interface IIOSignature
	{
		/// <summary>
		/// A formatted string that identifies the IO configuration of the interface board, important to detect IO mistmatch
		/// </summary>
		string IOSignature { get; }
	}
}
