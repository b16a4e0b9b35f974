// Stand-in for the host platform's collection of the fields of a report row.
using System.Collections.ObjectModel;
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Common.Interfaces.Fields
{
    public class FieldsCollection : Collection<IField>
    {
        public FieldsCollection()
        {
        }

        /// <summary>The fields of that report row (its values are read from <see cref="Row"/>).</summary>
        public FieldsCollection(System.Data.DataRow row)
        {
            Row = row;
        }

        /// <summary>The report row the fields belong to, or null.</summary>
        public System.Data.DataRow Row { get; }
    }
}
