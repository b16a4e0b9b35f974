/*
 * One proxy entry, listed in MasterConfiguration.Proxies, holding only its address.
 */
namespace TelroTo.Business.Model.MasterMessages
{
	public class Proxy
	{
		public string Address { get; set; }
	}
}
