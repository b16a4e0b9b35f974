/*
 * Holds the configuration tool's application id, parsed once into a Guid.
 */
using System;

namespace TelroTo.Common.Constants
{
    public class AppIds
    {
        private const string ConfigToolAppId = "923BD4B2-5E28-4C8E-8544-BDA3D88C2756";

        public static Guid ConfigTool = new Guid(ConfigToolAppId);
    }
}
