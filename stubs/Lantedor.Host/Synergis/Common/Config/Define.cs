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
        }

        /// <summary>
        /// The role types' ids. The host's ids are not in this tree: each is a name-based GUID (MD5 of the role
        /// type's name), so it stays the same from run to run and differs between roles.
        /// </summary>
        public static class RoleGuids
        {
            public static Guid Archiver { get; } = FromName("Archiver");

            public static Guid AccessManager { get; } = FromName("AccessManager");

            private static Guid FromName(string name)
            {
                using (var md5 = System.Security.Cryptography.MD5.Create())
                {
                    return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(name)));
                }
            }
        }
    }
}
