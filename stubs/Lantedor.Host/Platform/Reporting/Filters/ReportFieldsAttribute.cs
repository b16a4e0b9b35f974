// Stand-in for the host platform's Lantedor.Platform.Reporting.Filters.ReportFieldsAttribute (the report fields a filter criterion applies to).
using System;

namespace Lantedor.Platform.Reporting.Filters
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class ReportFieldsAttribute : Attribute
    {
        public ReportFieldsAttribute(params string[] fieldNames)
        {
            FieldNames = fieldNames ?? new string[0];
        }

        public string[] FieldNames { get; }
    }
}
