// Stand-in for the host platform's access rule (who may pass, when).
using System;

namespace Lantedor.Synergis.Common.DataSet.Entity
{
    public interface IAccessRule
    {
        Guid Guid { get; }
    }
}
