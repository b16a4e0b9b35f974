/*
 * Package kinds; the zero value is marked obsolete yet remains the enum's default value.
 */
using System;

namespace TelroTo.Business.Model.Gpacks
{
	public enum GpackType
	{
		[Obsolete]
		None = 0,
		ComponentPack = 1,
		ServiceRelease = 2
	}
}
