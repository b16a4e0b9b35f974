// Stand-in for the host platform's attribute that files an enum member under a member of another enum.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ParentEnumerationAttribute : Attribute
    {
        /// <summary>The value of the parent member.</summary>
        public int Id { get; set; }

        /// <summary>The parent enum.</summary>
        public Type Type { get; set; }
    }
}
