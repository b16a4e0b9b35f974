// Stand-in for the host's Guid helpers.
using System;

namespace Lantedor.Synergis.Common
{
    public static class GuidExtensions
    {
        public static bool IsEmpty(this Guid guid) => guid == Guid.Empty;
    }
}
