/*
 * Registers the updater's module types in a Unity container. It first registers a dependency
 * resolver, then builds a default list of four module assemblies, all enabled. If an XML
 * configuration file exists in the folder given by GlobalConstants, its enabled flags are copied
 * onto matching defaults, and the resulting list is written back to that file. Each enabled module
 * whose assembly file lies beside the executing assembly is then loaded, and every public,
 * non-abstract IModule implementation in it is registered under its full type name. Private
 * helpers copy configuration between the business and XML serialization classes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

using Lantedor.Diagnostics.Logging;

using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;

using TelroTo.Modules.Configuration;
using TelroTo.Modules.Constants;
using TelroTo.Modules.DependencyResolver;

using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace TelroTo.Modules.Extensions
{
    // Inside the namespace, so that the alias wins over the Module base class of TelroTo.Modules.
    using Module = TelroTo.Modules.Configuration.Module;
    using Serialization = TelroTo.Modules.Configuration.Serialization;

    /// <summary>
    /// Unity container extensions used to register the updater service modules.
    /// </summary>
    public static class UnityContainerExtensions
    {
        /// <summary>
        /// One logger shared by all calls, created once per type.
        /// </summary>
        private static readonly ILogger _logger = GlobalLogManager.GetClassLogger(typeof(UnityContainerExtensions));

        /// <summary>
        /// These assembly file names are both the default configuration entries and the search
        /// patterns used to find the files on disk.
        /// </summary>
        private const string CoreModuleAssemblyName             = "TelroTo.Modules.Core.dll";
        private const string SystemReportingModuleAssemblyName  = "TelroTo.Modules.SystemReporting.dll";
        private const string RecommendedFirmwareModuleAssemblyName  = "TelroTo.Modules.RecommendedFirmware.dll";
        private const string DownloadModuleAssemblyName         = "TelroTo.Modules.Download.dll";

        /// <summary>
        /// Register the modules.
        /// </summary>
        public static void RegisterGusModules(this IUnityContainer container)
        {
            // Register depedency resolver
            container.RegisterType<IDependencyResolver>(new InjectionFactory(c => new UnityDependencyResolver(c)));

            // Load configuration
            var serializationManager = new SerializationManager();
            // Despite its name, this holds a directory path; it is used below both as the folder
            // to create and as the base of the file path.
            var moduleConfigurationFile = GlobalConstants.GetProgramDataFolderUpdaterService();
            var moduleConfigurationFilePath = Path.Combine(moduleConfigurationFile, Constants.Modules.Settings.ConfigurationFileName);
            // The defaults decide which modules exist and in what order they register; the file
            // can only change their IsEnabled flags.
            ModuleConfiguration moduleConfiguration = new ModuleConfiguration
            {
                Modules = new[]
                {
                    new Module
                    {
                        Assembly = CoreModuleAssemblyName,
                        IsEnabled = true
                    },
                    new Module
                    {
                        Assembly = SystemReportingModuleAssemblyName,
                        IsEnabled = true
                    },
                    new Module
                    {
                        Assembly = RecommendedFirmwareModuleAssemblyName,
                        IsEnabled = true
                    },
                    new Module
                    {
                        Assembly = DownloadModuleAssemblyName,
                        IsEnabled = true
                    }
                }
            };

            // With no file, the defaults stand unchanged; only the folder is ensured so that the
            // later save can write the file.
            if (File.Exists(moduleConfigurationFilePath) == false)
            {
                _logger.TraceInformation("Module configuration not found");

                // Directory.CreateDirectory also creates any missing parent folders.
                if (Directory.Exists(moduleConfigurationFile) == false)
                {
                    _logger.TraceInformation("ProgramData GUS folder not found, creating the folder now...");
                    Directory.CreateDirectory(moduleConfigurationFile);
                }
            }
            else
            {
                try
                {
                    _logger.TraceInformation("Loading module configuration");

                    // The XML is read into serialization classes and then copied into business
                    // objects before matching.
                    var modules = MapToBusinessObject(serializationManager.DeserializeFromXml<Serialization.ModuleConfiguration>(moduleConfigurationFilePath)).Modules;
                    foreach (var module in modules)
                    {
                        // Always enable the core module
                        if (module.Assembly.Equals(CoreModuleAssemblyName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Skipping the core entry leaves its default IsEnabled of true, so a
                            // file entry with Enabled="false" for it has no effect.
                            continue;
                        }

                        // There might be a way to avoid this majic but... for now LINQ has the answer.
                        var moduleConfig = moduleConfiguration.Modules.FirstOrDefault(x => string.IsNullOrWhiteSpace(x.Assembly) == false && x.Assembly.Equals(module.Assembly, StringComparison.InvariantCultureIgnoreCase));
                        // Entries naming assemblies outside the four defaults find no match and
                        // are ignored; matching is case-insensitive, and with duplicate entries
                        // the last one wins.
                        if (moduleConfig != null)
                        {
                            moduleConfig.IsEnabled = module.IsEnabled;
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Any failure stops applying further entries; flags already copied stay, and
                    // the save below then overwrites the file with only the four known modules.
                    _logger.TraceError(exc, "An error occurred while loading module configuration");
                }
            }

            // (re)save module configuration
            serializationManager.SerializeToXml(UnityContainerExtensions.MapToSerializationObject(moduleConfiguration), moduleConfigurationFilePath);

            // Register modules in the container
            var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Modules are visited in default order: Core, SystemReporting, RecommendedFirmware,
            // Download.
            foreach (var module in moduleConfiguration.Modules)
            {
                if (module.IsEnabled == false)
                {
                    _logger.TraceInformation("Skip module (Name=" + module.Assembly + ")" + Environment.NewLine + "Reason: Module disabled ");
                    continue;
                }

                // The assembly name serves as the search pattern, limited to the folder holding
                // the executing assembly.
                var assemblies = Directory.GetFiles(path, module.Assembly, SearchOption.TopDirectoryOnly);
                if (assemblies.Any() == false)
                {
                    _logger.TraceInformation("Skip module (Name=" + module.Assembly + ")" + Environment.NewLine + "Reason: Assembly not found");
                    continue;
                }

                try
                {
                    _logger.TraceInformation("Registering module (Name=" + module.Assembly + ")");

                    // Interfaces count as abstract, so the !IsAbstract filter drops IModule itself
                    // along with abstract bases; only the first matching file is loaded.
                    var moduleTypes = Assembly.LoadFrom(assemblies.FirstOrDefault()).GetExportedTypes()
                                              .Where(t => typeof(IModule).IsAssignableFrom(t))
                                              .Where(x => !x.IsAbstract);
                    // An assembly without concrete module types is skipped silently, without a log
                    // entry.
                    if (moduleTypes.Any() == false)
                    {
                        continue;
                    }

                    foreach (var moduleType in moduleTypes)
                    {
                        // Naming each registration by full type name lets several IModule
                        // implementations coexist instead of replacing one another.
                        container.RegisterType(typeof(IModule), moduleType, moduleType.FullName);
                    }
                }
                catch (Exception exc)
                {
                    // The format uses Module.ToString, so the log shows the assembly name; a
                    // failure here affects only this module, and the loop continues.
                    _logger.TraceError(exc, string.Format("An error occurred while registering module (Name={0})", module));
                }
            }
        }
        
        #region Private

        /// <summary>
        /// A null configuration maps to null; module elements are mapped one by one, and a null
        /// element stays null through the per-module overload.
        /// </summary>
        private static ModuleConfiguration MapToBusinessObject(Serialization.ModuleConfiguration moduleConfiguration)
        {
            if (moduleConfiguration == null)
            {
                return null;
            }

            return new ModuleConfiguration
            {
                Modules = moduleConfiguration.Modules.Select(MapToBusinessObject).ToArray()
            };
        }

        /// <summary>
        /// Mirror of the above for writing: a null maps to null, and each element goes through the
        /// Module-to-serialization overload chosen by Select.
        /// </summary>
        private static Serialization.ModuleConfiguration MapToSerializationObject(ModuleConfiguration moduleConfiguration)
        {
            if (moduleConfiguration == null)
            {
                return null;
            }

            return new Serialization.ModuleConfiguration
            {
                Modules = moduleConfiguration.Modules.Select(MapToSerializationObject).ToArray()
            };
        }

        /// <summary>
        /// Copies both fields into a new instance, so later edits to the result do not touch the
        /// deserialized object.
        /// </summary>
        private static Module MapToBusinessObject(Serialization.Module module)
        {
            if (module == null)
            {
                return null;
            }

            return new Module
            {
                Assembly = module.Assembly,
                IsEnabled = module.IsEnabled
            };
        }

        private static Serialization.Module MapToSerializationObject(Module module)
        {
            if (module == null)
            {
                return null;
            }

            return new Serialization.Module
            {
                Assembly = module.Assembly,
                IsEnabled = module.IsEnabled
            };
        }

        #endregion
    }
}
