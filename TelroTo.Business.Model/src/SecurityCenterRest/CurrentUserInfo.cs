/*
 * User identity as a Guid plus an admin flag.
 */
using System;

namespace TelroTo.Business.Model.SecurityCenterRest
{
	public class CurrentUserInfo
	{
		public Guid Id { get; set; }

		public bool IsAdmin { get; set; }
	}
}
