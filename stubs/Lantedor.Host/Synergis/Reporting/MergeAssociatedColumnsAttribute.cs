// Stand-in for the host platform's Lantedor.Synergis.Reporting.MergeAssociatedColumnsAttribute (marks a merge handler run for results holding the named column).
using System;

namespace Lantedor.Synergis.Reporting
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public class MergeAssociatedColumnsAttribute : Attribute
    {
        public MergeAssociatedColumnsAttribute(string columnName)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; }
    }
}
