// Stand-in for the host platform's Lantedor.Synergis.Reporting.Filters.DefaultFilterAttribute (marks the filter set by default when a report opens).
using System;

namespace Lantedor.Synergis.Reporting.Filters
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, Inherited = true)]
    public class DefaultFilterAttribute : Attribute
    {
    }
}
