// Stand-in for the host platform's Lantedor.Synergis.Reporting.RDL.RdlField (a report field as a column of an RDL data set).
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Reporting.RDL
{
    public class RdlField
    {
        public RdlField(IField field)
        {
            Guard.ArgumentNotNull(field, nameof(field));
            Field = field;
        }

        public IField Field { get; }

        /// <summary>The column name in the data table.</summary>
        public string Name => Field.Name;

        /// <summary>The column header.</summary>
        public string Title => Field.Title;
    }
}
