/*
 * Exposes the process-wide UnitAssistant configuration section, read through the global
 * configuration manager under the "UnitAssistant" root section. The static constructor fetches the
 * section, fills in four built-in module descriptors when the loaded list is empty, and publishes
 * the section through Current. Each module entry names an assembly, a type and an enabled flag,
 * and UseLegacyModules is a required flag that defaults to false.
 */
using System.Collections.Generic;
using Lantedor.Configuration;
using Lantedor.Configuration.Core;

namespace Lantedor.UnitAssistant.Interface.Configuration
{
    /// <summary>
    /// The attribute's default name reuses ConfigurationFilename, so the two cannot drift apart.
    /// </summary>
    [Lantedor.Configuration.ConfigurationClass(DefaultName = UnitAssistantGConfig.ConfigurationFilename)]
    public class UnitAssistantGConfig
    {
        public const string ConfigurationFilename = "UnitAssistant";
        /// <summary>
        /// Holds the same text as ConfigurationFilename but names the root section rather than the
        /// file; changing one leaves the other as it is.
        /// </summary>
        private const string ConfigurationRootSectionName = "UnitAssistant";

        /// <summary>
        /// If loading the section throws here, the type fails to initialize and every later use of
        /// it throws TypeInitializationException.
        /// </summary>
        static UnitAssistantGConfig()
        {
            // Loaded once per process by the static constructor, before Current is first read.
            SectionContainer<UnitAssistantGConfig> cfgContainer = GlobalConfigurationManager.Instance.
                GetSectionContainer<UnitAssistantGConfig>(ConfigurationRootSectionName);

            // A null or empty module list is replaced by the built-in defaults; a list with at
            // least one entry is kept as-is.
            if (cfgContainer.Section.ModuleInfos == null || cfgContainer.Section.ModuleInfos.Count == 0)
            {
                // The defaults are written into the loaded section itself, so Current.ModuleInfos
                // returns them from then on.
                cfgContainer.Section.ModuleInfos = DefaultModules;
            }

            // The setter is internal, so code in this assembly can replace the section after this
            // first load.
            Current = cfgContainer.Section;
        }

        // Properties
        public static UnitAssistantGConfig Current { get; internal set; }

        /// <summary>
        /// The collection and item names set how the module list is laid out in the configuration
        /// source.
        /// </summary>
        [Lantedor.Configuration.ConfigurationCollection(Name = "ModuleInfos")]
        [Lantedor.Configuration.ConfigurationCollectionItem(Name = "ModuleInfo")]
        public List<ComponentInfo> ModuleInfos { get; set; }
        
        [Lantedor.Configuration.ConfigurationProperty(Name = "UseLegacyModules", DefaultValue=false, IsRequired=true)]
        public bool UseLegacyModules { get; set; }

        /// <summary>
        /// Private, so only the static constructor reads it.
        /// </summary>
        private static List<ComponentInfo> DefaultModules
        {
            get
            {
                // A new list on every read, so changes to Current.ModuleInfos never alter the
                // defaults.
                return new List<ComponentInfo>()
                {
                    new ComponentInfo()
                            {
                                // The first default module ships disabled.
                                IsEnabled = false,
                                AssemblyName = "Lantedor.UnitAssistant.Enrollment.dll",
                                TypeName = "Lantedor.UnitAssistant.Enrollment.EnrollmentModule"
                            },
                    new ComponentInfo()
                            {
                                IsEnabled = true,
                                AssemblyName = "Lantedor.UnitAssistant.Maintenance.dll",
                                TypeName = "Lantedor.UnitAssistant.Maintenance.MaintenanceModule"
                            },
                    new ComponentInfo()
                            {
                                IsEnabled = true,
                                AssemblyName = "Lantedor.UnitAssistant.Security.dll",
                                TypeName = "Lantedor.UnitAssistant.Security.SecurityModule"
                            },
                    new ComponentInfo()
                            {
                                IsEnabled = true,
                                AssemblyName = "Lantedor.UnitAssistant.Diagnostic.dll",
                                TypeName = "Lantedor.UnitAssistant.Diagnostic.DiagnosticModule"
                            }
                };
            }
        }

    }
}
