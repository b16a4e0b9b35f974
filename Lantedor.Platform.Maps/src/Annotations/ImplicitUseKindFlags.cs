/*
 * Bit flags for the ways a symbol can be used implicitly; Default combines Access, Assign and
 * fixed-signature instantiation, value 7.
 */
using System;

namespace Lantedor.Platform.Maps.Annotations
{
    [Flags]
    public enum ImplicitUseKindFlags
	{
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature	,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }
}
