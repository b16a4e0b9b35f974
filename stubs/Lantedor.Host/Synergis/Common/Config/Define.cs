// Stand-in for the host platform's product definitions: where the product keeps its files. The machine-wide data
// folder is the LANTEDOR_MACHINE_APPLICATION_DATA environment variable when set, else "Lantedor" in the common
// application data folder.
using System;
using System.IO;

namespace Lantedor.Synergis.Common.Config
{
    public static class Define
    {
        public static class Product
        {
            public static string MachineApplicationData { get; } =
                Environment.GetEnvironmentVariable("LANTEDOR_MACHINE_APPLICATION_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lantedor");

            /// <summary>Whether this is a cloud (SaaS) installation: the LANTEDOR_SAAS_INSTALLATION environment variable is "true".</summary>
            public static bool IsSaasInstallation { get; } =
                string.Equals(Environment.GetEnvironmentVariable("LANTEDOR_SAAS_INSTALLATION"), "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
