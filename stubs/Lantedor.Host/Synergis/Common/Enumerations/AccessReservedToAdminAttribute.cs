// Stand-in for the host platform's Lantedor.Synergis.Common.Enumerations.AccessReservedToAdminAttribute (only administrators get the type or member).
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    [AttributeUsage(AttributeTargets.All, Inherited = true)]
    public class AccessReservedToAdminAttribute : Attribute
    {
    }
}
