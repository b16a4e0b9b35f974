// Stand-in for the host platform's collection of report fields.
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.Reporting
{
    public interface IFieldCollection : IEnumerable<IField>
    {
    }
}
