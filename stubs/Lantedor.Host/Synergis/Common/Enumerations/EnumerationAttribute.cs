// Stand-in for the host platform's enumeration attribute: ties an enum member to its display-text resource.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Enum)]
    public class EnumerationAttribute : Attribute
    {
        public int ResourceId { get; set; }
    }
}
