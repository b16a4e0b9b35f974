// Stand-in for the host platform's access rule (who may pass, when).
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.DataSet.Entity
{
    public interface IAccessRule
    {
        Guid EntityGuid { get; }

        /// <summary>The cardholders and cardholder groups the rule applies to.</summary>
        IEnumerable<Guid> Members { get; }
    }
}
