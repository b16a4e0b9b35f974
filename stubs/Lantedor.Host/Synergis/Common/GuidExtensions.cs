// Stand-in for the host platform's GUID helpers.
using System;

namespace Lantedor.Synergis.Common
{
    public static class GuidExtensions
    {
        public static bool IsEmpty(this Guid guid) => guid == Guid.Empty;

        /// <summary>Whether the GUID is one of the system's built-in entities, whose ids are small numbers (all but the last four bytes zero).</summary>
        public static bool IsDefaultSystemGuid(this Guid guid)
        {
            var bytes = guid.ToByteArray();
            for (var i = 0; i < 12; i++)
            {
                if (bytes[i] != 0)
                {
                    return false;
                }
            }
            return guid != Guid.Empty;
        }
    }
}
