// Stand-in for the host platform's product definitions: where the product keeps its files. The machine-wide data
// folder is the LANTEDOR_MACHINE_APPLICATION_DATA environment variable when set, else "Lantedor" in the common
// application data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Lantedor.Synergis.Common.Config.Configurations;
using Lantedor.Synergis.Common.Enumerations;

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
            /// <summary>The user's local data folder of the product.</summary>
            public static string LocalApplicationData { get; } =
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lantedor");

            /// <summary>The data folder shared by every product of the family on the machine.</summary>
            public static string GlobalMachineApplicationData { get; } = Path.Combine(MachineApplicationData, "Global");

            /// <summary>The products installed on the machine (none until the host adds them).</summary>
            public static List<ProductXml> InstalledProducts { get; } = new List<ProductXml>();

            /// <summary>The release version of the running product: its entry assembly's major.minor.</summary>
            public static string ProductVersion
            {
                get
                {
                    var version = (Assembly.GetEntryAssembly() ?? typeof(Product).Assembly).GetName().Version;
                    return version.Major + "." + version.Minor;
                }
            }

            /// <summary>The installed product whose folder is the running program's, or null.</summary>
            public static ProductXml GetCurrentInstalledProduct()
            {
                string baseDirectory = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory).TrimEnd(Path.DirectorySeparatorChar);
                return InstalledProducts.FirstOrDefault(p => p.InstallLocation != null
                    && string.Equals(Path.GetFullPath(p.InstallLocation).TrimEnd(Path.DirectorySeparatorChar), baseDirectory, StringComparison.OrdinalIgnoreCase));
            }

            /// <summary>The installed product of that application with the highest streaming version not above <paramref name="streamingVersion"/>, or null.</summary>
            public static ProductXml GetInstalledProduct(ApplicationType applicationType, int streamingVersion)
            {
                return InstalledProducts
                    .Where(p => p.Applications.Contains(applicationType) && p.StreamingVersion <= streamingVersion)
                    .OrderByDescending(p => p.StreamingVersion)
                    .FirstOrDefault();
            }

            /// <summary>The product version of a streaming version ("Unknown" when no installed product has it).</summary>
            public static string GetStringVersionOfStreamingVersion(int streamingVersion)
            {
                return InstalledProducts.FirstOrDefault(p => p.StreamingVersion == streamingVersion)?.Version ?? "Unknown";
            }

            /// <summary>A product's streaming version (the protocol version its applications speak).</summary>
            public enum StreamingVersion
            {
                Unknown = 0,
                Version5_12
            }

            /// <summary>The folder the running product is installed in (its installed product's, else the program's folder).</summary>
            public static string InstallationFolder => GetCurrentInstalledProduct()?.InstallLocation ?? AppDomain.CurrentDomain.BaseDirectory;

            /// <summary>The product version of a streaming version (that of the installed product that has it), or null when no installed product has it.</summary>
            public static Version GetVersionOfStreamingVersion(int streamingVersion)
            {
                string version = InstalledProducts.FirstOrDefault(p => p.StreamingVersion == streamingVersion)?.Version;
                return Version.TryParse(version, out Version result) ? result : null;
            }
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

            /// <summary>The kind of external system that role type connects to.</summary>
            public static Lantedor.Synergis.Common.Enumerations.ExternalSystemType GetExternalSystemType(Guid roleType) => Lantedor.Sentinel.Common.Config.Define.RoleGuids.GetExternalSystemType(roleType);
        }

        /// <summary>The global entity type lists (those of Lantedor.Sentinel.Common.Config.Define.GlobalTypes).</summary>
        public static class GlobalTypes
        {
            public static System.Collections.ObjectModel.ReadOnlyCollection<Lantedor.Synergis.Common.Enumerations.EntityType> SupportActionsEntityTypes => Lantedor.Sentinel.Common.Config.Define.GlobalTypes.SupportActionsEntityTypes;

            /// <summary>The entity types that live in the area hierarchy, as a set of types.</summary>
            public static EntityTypeCollectionData HierarchichalEntityTypes { get; } = new EntityTypeCollectionData(Lantedor.Sentinel.Common.Config.Define.GlobalTypes.HierarchichalEntityTypes);

            public static System.Collections.ObjectModel.ReadOnlyCollection<Lantedor.Synergis.Common.Enumerations.EntityType> AllHierarchichalEntityTypes => Lantedor.Sentinel.Common.Config.Define.GlobalTypes.AllHierarchichalEntityTypes;
        }
    }
}
