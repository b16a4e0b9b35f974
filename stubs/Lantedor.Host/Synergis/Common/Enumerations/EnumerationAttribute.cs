// Stand-in for the host platform's enumeration attribute: ties an enum member to its display-text resource.
using System;
using Lantedor.Sentinel.Common.Enumerations.Images;

namespace Lantedor.Synergis.Common.Enumerations
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Enum)]
    public class EnumerationAttribute : Attribute
    {
        public int ResourceId { get; set; }

        public SmallImage SmallImage { get; set; }

        public MediumImage MediumImage { get; set; }

        public LargeImage LargeImage { get; set; }

        /// <summary>Whether the member is shown to the user.</summary>
        public bool Visible { get; set; } = true;

        /// <summary>The order of the member in lists (lower first).</summary>
        public int Priority { get; set; }

        /// <summary>The member's vector shape.</summary>
        public Shape Shape { get; set; }
    }
}
