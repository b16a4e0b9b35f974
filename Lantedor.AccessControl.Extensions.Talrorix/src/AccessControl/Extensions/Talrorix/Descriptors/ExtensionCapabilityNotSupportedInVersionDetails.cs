/*
 * Immutable pair of versions, a minimum one and this one, set once by the constructor and exposed
 * read-only; nothing here compares them.
 */
using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.Descriptors
{
    public class ExtensionCapabilityNotSupportedInVersionDetails
    {
        public ExtensionCapabilityNotSupportedInVersionDetails(Version minVersion, Version thisVersion)
        {
            m_minVersion = minVersion;
            m_thisVersion = thisVersion;
        }

        public Version MinVersion => m_minVersion;

        public Version ThisVersion => m_thisVersion;

        readonly Version m_minVersion;
        readonly Version m_thisVersion;
    }
}
