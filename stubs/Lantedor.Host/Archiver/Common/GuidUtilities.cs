// Stand-in for the host archiver's Guid helpers (whether an id names a camera).
using System;

namespace Lantedor.Archiver.Common
{
    public static class GuidUtilities
    {
        /// <summary>The stand-in's entity ids carry no type bits, so any non-empty id may name a camera; callers load the entity to be sure.</summary>
        public static bool IsCameraGuid(Guid guid) => guid != Guid.Empty;
    }
}
