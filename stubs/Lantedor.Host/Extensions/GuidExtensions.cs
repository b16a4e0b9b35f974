// Stand-in for the host platform's Guid helpers.
using System;

namespace Lantedor.Extensions
{
    public static class GuidExtensions
    {
        public static bool IsEmpty(this Guid guid) => guid == Guid.Empty;
    }
}
