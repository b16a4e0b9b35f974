/*
 * One alert in the list: message text and an alert level.
 */
namespace TelroTo.Business.Model.Serialization.CompatibilityAlertList.V1
{
	public class CompatibilityAlert
	{
		public string Message { get; set; }

		public AlertLevel Level { get; set; }
	}
}
