// Stand-in for the host platform's collection of the fields of a report row.
using System.Collections.ObjectModel;
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Common.Interfaces.Fields
{
    public class FieldsCollection : Collection<IField>
    {
    }
}
