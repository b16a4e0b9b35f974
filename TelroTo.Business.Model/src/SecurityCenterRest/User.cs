/*
 * User name with privileges, which start as an empty list rather than null.
 */
using System.Collections.Generic;

namespace TelroTo.Business.Model.SecurityCenterRest
{
	public class User
	{
		public string Name { get; set; }

		public IEnumerable<PrivilegeType> Privileges { get; set; } = new List<PrivilegeType>();
	}
}
