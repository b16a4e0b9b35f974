/*
 * Request shape naming package ids plus a test-unit flag.
 */
using System.Collections.Generic;

namespace TelroTo.Business.Model.Gpacks
{
	public class GpacksRequest
	{
		public IEnumerable<int> Ids { get; set; }

		public bool IsTestUnit { get; set; }
	}
}
