/*
 * At construction, finds media extension assemblies next to the executing assembly and in plugin
 * client module directories, creates every contract type they export, and groups the contracts by
 * URI scheme into one ExternalMediaFactory per scheme. GetMediaFactories then returns a copy of
 * that scheme map. An assembly that fails to load or to construct its contracts is logged and
 * skipped, so one broken file does not stop the others. Dispose releases only the logger; the
 * factories in the map are not disposed here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Lantedor.Diagnostics.Logging;
using Lantedor.Media.Core;
using Lantedor.Media.MediaExtensions;
using Lantedor.Platform.Common.Core.PluginInstaller;
using Lantedor.Sdk.Media.Extension.Engines;

namespace Lantedor.Sdk.Media.Extension.Contract
{
    /// <summary>
    /// Manages all <see cref="IMediaEngineFactory"/> objects contained in media extension libraries.
    /// </summary>
    internal class MediaEngineFactoryManager : IMediaEngineFactoryManager
    {
        #region Consts

        /// <summary>
        /// Matches file names ending in MediaExtension.dll, such as Foo.MediaExtension.dll.
        /// Directory.GetFiles with this pattern searches only the top level of each directory.
        /// </summary>
        private const string FileSearchPattern = "*MediaExtension.dll";

        #endregion

        #region Members

        /// <summary>
        /// All known custom engine factories.
        /// </summary>
        private readonly Dictionary<string, IMediaEngineFactory> m_factories = new Dictionary<string, IMediaEngineFactory>();
        private readonly IInstanceLogger m_logger;


        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of a <see cref="MediaEngineFactoryManager"/>.
        /// </summary>
        public MediaEngineFactoryManager()
        {
            // The logger must exist before LoadContracts runs, because that method logs through
            // it.
            m_logger = GlobalLogManager.CreateInstanceLogger(this);

            var contracts = LoadContracts();

            foreach (var contract in contracts)
            {
                string scheme = contract.Scheme;
                // All contracts that share a scheme are added to the same wrapper; the first
                // contract for a scheme creates it.
                if (!m_factories.TryGetValue(scheme, out IMediaEngineFactory factoryWrapper))
                {
                    factoryWrapper = new ExternalMediaFactory(scheme);
                    m_factories.Add(scheme, factoryWrapper);
                }

                ExternalMediaFactory wrapper = factoryWrapper as ExternalMediaFactory;
                if (wrapper == null)
                {
                    throw new MediaExtensionException($"A media extension of type {contract.GetType().FullName} is using reserved schemes.");
                }

                // AddContract also registers the contract with the session provider.
                wrapper.AddContract(contract);
            }
        }

        #endregion


        private IEnumerable<IExtensionContract> LoadContracts()
        {
            var commonDir = Assembly.GetExecutingAssembly();
            var files = new List<string>();
            var executionPath = commonDir.CodeBase;
            var executionDirectory = string.Empty;
            if (!string.IsNullOrEmpty(executionPath))
            {
                executionDirectory = Path.GetDirectoryName(new Uri(executionPath).LocalPath);
                if (!string.IsNullOrEmpty(executionDirectory) && Directory.Exists(executionDirectory))
                {
                    files.AddRange(Directory.GetFiles(executionDirectory, FileSearchPattern));
                }
            }

            // Each non-empty plugin client module path contributes the extension files found in
            // its own directory.
            PluginInstaller.GetClientModules()
                .ForEach(pluginClientModule =>
                {
                    if (!string.IsNullOrEmpty(pluginClientModule))
                    {
                        string directoryPath = null;
                        try
                        {
                            // GetDirectoryName can throw ArgumentException on an invalid path. The
                            // catch logs it and leaves directoryPath null, so the warning below is
                            // logged as well. A root path also returns null and ends in the
                            // warning.
                            directoryPath = Path.GetDirectoryName(pluginClientModule);
                        }
                        catch (System.ArgumentException excep)
                        {
                            m_logger.TraceError(excep, "Invalid file path: " + pluginClientModule);
                        }

                        if (directoryPath != null && Directory.Exists(directoryPath))
                        {
                            files.AddRange(Directory.GetFiles(directoryPath, FileSearchPattern));
                        }
                        else
                        {
                            m_logger.TraceWarning("Could not process client module \"{0}\" located in directroy \"{1}\" because it does not exist.", pluginClientModule, directoryPath ?? string.Empty);
                        }
                    }

                });

            // The joined file list is built only when debug tracing is on, so the join is skipped
            // otherwise.
            if (m_logger.IsDebugEnabled)
            {
                var debugEntry = new TraceEntry("{0} Media extension files found.", files.Count)
                {
                    DetailedMessage = string.Join(System.Environment.NewLine, files)
                };

                m_logger.TraceDebug(debugEntry);
            }

            // Types are matched by the simple interface name rather than by type identity. Any
            // interface with this name, from any namespace or assembly, therefore qualifies.
            string interfaceName = typeof(IExtensionContract).Name;

            //Enumerate all assemblies looking for types implementing a specific interface.
            var clientExtensions = new List<IExtensionContract>();

            // A file found more than once is loaded only once, so its contracts are not duplicated.
            foreach (string file in files.Select(Path.GetFullPath).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                IEnumerable<Type> foundTypes;
                try
                {
                    // Only types with a public parameterless constructor are kept, because
                    // Activator.CreateInstance below uses that constructor. GetTypes runs at once,
                    // so its load errors are caught here. The Where filter is lazy and is
                    // evaluated in the next step.
                    foundTypes = Assembly.LoadFrom(file).GetTypes().Where(t => t.GetInterface(interfaceName) != null && t.GetConstructor(System.Type.EmptyTypes) != null);
                }
                catch (System.Exception excep)
                {
                    var debugEntry = new TraceEntry("Cannot check types foe contracts in assembly {0} ...", file)
                    {
                        DetailedMessage = excep.ToString()
                    };

                    m_logger.TraceDebug(debugEntry);
                    // An empty sequence lets the creation step run without adding anything for
                    // this file.
                    foundTypes = Enumerable.Empty<Type>();
                }

                // Constructor exceptions surface here, when AddRange enumerates the lazy Select.
                // They are logged, and the loop moves on to the next file.
                try
                {
                    //Instanciate all of these types.
                    clientExtensions.AddRange(foundTypes.Select(c => (IExtensionContract)System.Activator.CreateInstance(c)));
                }
                catch (Exception excep)
                {
                    var errorEntry = new TraceEntry("ExtensionContracts in file {0} is invalid.  None of the contracts were loaded", file)
                    {
                        DetailedMessage = excep.ToString()
                    };
                    m_logger.TraceError(errorEntry);
                }
            }

            // The list is empty when no files are found or none of them yield a contract.
            return clientExtensions;
        }

        /// <summary>
        /// Gets all <see cref="IMediaEngineFactory"/> objects per scheme.
        /// </summary>
        public Dictionary<string, IMediaEngineFactory> GetMediaFactories()
        {
            // A new dictionary is returned, so callers can change it without touching m_factories.
            // The factory objects themselves are shared with this manager.
            return m_factories.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        /// <summary>
        /// Releases all resources used by the wrapper.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_logger.Dispose();
            }
        }
    }
}
