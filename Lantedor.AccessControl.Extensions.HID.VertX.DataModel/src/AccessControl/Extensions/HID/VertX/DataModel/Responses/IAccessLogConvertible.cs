using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
	/// <summary>
	/// Interface given to all instances able to convert themselves into Lantedor access log format
	/// </summary>
	public interface IAccessLogConvertible
	{
		/// <summary>
		/// Converts a VertX card message into a Lantedor access log's event
		/// </summary>
		/// <param name="oVertXExtension">The parent VertX extension that hosts the card message received from the VertX extension</param>
		/// <returns></returns>
		OfflineLogEntry.AccessDecision ConvertToAccessLog(ExtensionBase oVertXExtension);
	}
}
