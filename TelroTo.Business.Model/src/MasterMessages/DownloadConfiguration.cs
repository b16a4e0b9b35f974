/*
 * Single-path setting, held by MasterConfiguration as its download configuration.
 */
namespace TelroTo.Business.Model.MasterMessages
{
	public class DownloadConfiguration
	{
		public string Path { get; set; }
	}
}
