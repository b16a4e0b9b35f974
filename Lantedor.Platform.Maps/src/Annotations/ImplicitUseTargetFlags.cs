/*
 * Bit flags for what an implicit use covers; WithMembers sets both Itself and Members, value 3.
 */
using System;

namespace Lantedor.Platform.Maps.Annotations
{
    [Flags]
    public enum ImplicitUseTargetFlags
	{
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }
}
