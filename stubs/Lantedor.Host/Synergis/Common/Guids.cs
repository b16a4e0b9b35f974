// Stand-in for the host's well-known Guids.
using System;

namespace Lantedor.Synergis.Common
{
    public static class Guids
    {
        /// <summary>The system configuration entity.</summary>
        public static readonly Guid SystemConfiguration = new Guid("00000000-0000-0000-0000-000000000007");
    }
}
