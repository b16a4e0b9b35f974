// Stand-in for the host platform's ids of the intrusion extensions (the intrusion panels a role can drive).
using System;

namespace Lantedor.Sentinel.Common.Config.Define
{
    public static class IntrusionExtensionGuids
    {
        /// <summary>The ICT intrusion extension.</summary>
        public static readonly Guid ExtensionTypeICT = new Guid("8A5D6B1E-3C47-4F0A-9D2E-6B7C1F0E4A21");
    }
}
