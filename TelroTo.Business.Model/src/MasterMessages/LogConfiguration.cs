/*
 * Log settings: a path and a retention period counted in days.
 */
namespace TelroTo.Business.Model.MasterMessages
{
	public class LogConfiguration
	{
		public string Path { get; set; }

		public int RetentionDays { get; set; }
	}
}
