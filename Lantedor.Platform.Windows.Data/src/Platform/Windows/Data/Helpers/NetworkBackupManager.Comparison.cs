using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Platform.Windows.Data.Helpers
{
    public partial class NetworkBackupManager
    {
        /// <summary>
        /// Whether both lists hold the same Guids in the same order (two null lists are equal).
        /// </summary>
        private static bool ListsEqual(IEnumerable<Guid> first, IEnumerable<Guid> second)
        {
            if (first == null || second == null)
                return first == null && second == null;

            return first.SequenceEqual(second);
        }
    }
}
