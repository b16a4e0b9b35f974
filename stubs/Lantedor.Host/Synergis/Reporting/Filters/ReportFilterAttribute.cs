// Stand-in for the host platform's Lantedor.Synergis.Reporting.Filters.ReportFilterAttribute (a filter a report shows in its filter pane).
using System;

namespace Lantedor.Synergis.Reporting.Filters
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class ReportFilterAttribute : Attribute
    {
        /// <param name="nameId">The text id of the filter's title.</param>
        /// <param name="isMandatory">Whether the report needs the filter set to run.</param>
        /// <param name="filterType">The filter control.</param>
        /// <param name="parameters">What the filter control is made with (order, id, configuration type, entity types, warning mode…).</param>
        public ReportFilterAttribute(int nameId, bool isMandatory, Type filterType, params object[] parameters)
        {
            NameId = nameId;
            IsMandatory = isMandatory;
            FilterType = filterType;
            Parameters = parameters ?? new object[0];
        }

        public int NameId { get; }

        public bool IsMandatory { get; }

        public Type FilterType { get; }

        public object[] Parameters { get; }
    }
}
