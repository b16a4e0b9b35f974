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

        /// <summary>The global entity type lists (those of Lantedor.Sentinel.Common.Config.Define.GlobalTypes).</summary>
        public static class GlobalTypes
        {
            public static System.Collections.ObjectModel.ReadOnlyCollection<Lantedor.Synergis.Common.Enumerations.EntityType> SupportActionsEntityTypes => Lantedor.Sentinel.Common.Config.Define.GlobalTypes.SupportActionsEntityTypes;
        }
    }
}
