/*
 * Holds fixed entity identifiers for two modules as string constants, parsed into Guid values on
 * request.
 */
namespace Lantedor.UnitAssistant.Interface
{
    using System;

    public static class UnitAssistantDefines
    {
        private const string DiscoveryModuleEntityIdStr = "94A0BC86-D87A-4D77-A335-CF8D75FD5293";
        private const string EnrollmentModuleEntityIdStr = "A45D29B7-2129-4CC4-9210-54BE7216739A";

        public static Guid DiscoveryModuleEntityId
        {
            get
            {
                // Parses the constant on every access, so each read returns an equal but newly
                // built Guid.
                return Guid.Parse(DiscoveryModuleEntityIdStr);
            }
        }

        public static Guid EnrollmentModuleEntityId
        {
            get
            {
                return Guid.Parse(EnrollmentModuleEntityIdStr);
            }
        }
    }
}
