// Stand-in for the host platform's well-known entity ids. The product's ids are not in this tree: the built-in entities
// here are numbered like the system's own (all bytes zero but the last four) and match nothing real.
using System;

namespace Lantedor.Synergis.Common
{
    public static class Guids
    {
        /// <summary>The system configuration entity.</summary>
        public static readonly Guid SystemConfiguration = new Guid("00000000-0000-0000-0000-000000000007");
        public static readonly Guid Administrator = new Guid("00000000-0000-0000-0000-000000000003");
        public static readonly Guid Administrators = new Guid("00000000-0000-0000-0000-000000000004");
        public static readonly Guid AllCardholders = new Guid("00000000-0000-0000-0000-000000000005");
        public static readonly Guid RootPartition = new Guid("00000000-0000-0000-0000-00000000000b");
        public static readonly Guid SystemPartition = new Guid("00000000-0000-0000-0000-00000000000c");
    }
}
