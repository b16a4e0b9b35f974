using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Diagnostics.Logging;
using Lantedor.Reflection;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.AccessControl.Common.Tools;

namespace Lantedor.Sentinel.DeviceExtension
{
    /// <summary>
    /// Default Loging of Device Extension which discovers IDeviceExtensionDescriptor from .dll files pointed to by the file search patterns
    /// </summary>
    public class DiscoverDescriptorsFromFilesService
    {
        #region Private Fields
        /// <summary>
        /// Guards the dictionary; every read and the one-time disk load go through this lock.
        /// </summary>
        private readonly object m_knownPluginsBuildingLlock = new object();
        private readonly Dictionary<byte, KnownDescriptorImplementation> m_knownPluginsByType = new Dictionary<byte, KnownDescriptorImplementation>(); 
        private readonly IEnumerable<string> m_fileSearchPatterns;
        private readonly ILogger m_logger;
        #endregion Private Fields

        #region Public Properties
        /// <summary>
        /// Gets KnownPlugins.
        /// </summary>
        public IEnumerable<KnownDescriptorImplementation> KnownPlugins
        {
            get
            {
                // Passing 0 reloads only when the map is empty or lacks type 0.
                this.EnsureInitialized(0);
                lock (this.m_knownPluginsBuildingLlock)
                {
                    // A copy is returned so callers can enumerate without holding the lock.
                    return this.m_knownPluginsByType.Select(kvp => kvp.Value).ToList();
                }
            }
        }
        /// <summary>
        /// Gets LoadedPlugins.
        /// </summary>
        public IEnumerable<KnownDescriptorImplementation> LoadedPlugins
        {
            get
            {
                this.EnsureInitialized(0);
                return this.KnownPlugins;
            }
        }

        /// <summary>
        ///  Gets the logger.
        /// </summary>
        public ILogger Logger
        {
            get
            {
                return this.m_logger;
            }
        }
        #endregion Public Properties

        #region Public Constructors and Destructors
        /// <summary>
        /// Default DiscoverDescriptorsFromFilesService.
        /// </summary>
        /// <param name="logger">Loging of type ILogger</param>
        /// <param name="fileSearchPatterns">An array of file search patterns.</param>
        public DiscoverDescriptorsFromFilesService(ILogger logger, params string[] fileSearchPatterns)
        {
            // Only the logger is checked; null search patterns would throw later inside
            // LoadFromDiskAssemblies.
            Guard.ArgumentNotNull(logger, "logger");
            this.m_logger = logger;
            this.m_fileSearchPatterns = fileSearchPatterns;
        }
        #endregion Public Constructors and Destructors

        #region Public Methods and Operators
        /// <summary>
        /// Check for loaded or know assembly implementing the requested extension.
        /// </summary>
        /// <param name="extensionType"> The type of the extension to be located.</param>
        /// <returns>
        /// The <see cref="KnownDescriptorImplementation"/>.
        /// </returns>
        public KnownDescriptorImplementation TryGetPlugin(byte extensionType)
        {
            // Returns null when no plugin for the type was found on disk.
            this.EnsureInitialized(extensionType);
            KnownDescriptorImplementation mOut;
            // Read without the lock; it relies on the map being filled only once, when it was
            // empty.
            this.m_knownPluginsByType.TryGetValue(extensionType, out mOut);
            return mOut;
        }
        #endregion

        #region Methods

        private void EnsureInitialized(byte extensionType)
        {
            lock (this.m_knownPluginsBuildingLlock)
            {
                // A missing type also triggers a call, but the disk load below runs only when the
                // map is empty, so a missing type never rescans the disk.
                if (!this.m_knownPluginsByType.Any() || !this.m_knownPluginsByType.ContainsKey(extensionType))
                {
                    this.GetAvailableDeviceTypes();
                }
            }
        }

        private void GetAvailableDeviceTypes()
        {
            lock (this.m_knownPluginsBuildingLlock)
            {
                // Load the plugins from memory
                List<IDeviceExtensionDescriptor> returnDescriptors = new List<IDeviceExtensionDescriptor>();
                // returnDescriptors only decides whether the disk must be loaded; it is not
                // returned or stored.
                returnDescriptors.AddRange(this.m_knownPluginsByType.Select((de) => de.Value.ExtensionDescriptor));

                // Load the plugins from disk if memory is empty (very first time)
                if (returnDescriptors.Any() == false)
                {
                    this.Logger.TraceDebug("Loading extension implementations from disk");

                    // Group the same extension type, so just keep the latest version
                    foreach (var loadedPluginForType in EnumerableExtras.GroupBy(this.LoadFromDiskAssemblies(), f => f.ExtensionDescriptor.ExtensionType))
                    {
                        byte extensionType = loadedPluginForType.Key;
                        KnownDescriptorImplementation[] iDescriptorAssemblies = loadedPluginForType.ToArray();

                        // Duplicates are logged but not rejected; the highest one after sorting
                        // wins.
                        if (iDescriptorAssemblies.Length != 1)
                        {
                            this.Logger.TraceError("More than one DLL implementing extension type={0}", extensionType);
                        }

                        // The sort compares assembly versions, so the last element has the
                        // greatest assembly version.
                        Array.Sort(iDescriptorAssemblies, (a, b) => a.SourceAssembly.GetName().Version.CompareTo(b.SourceAssembly.GetName().Version));
                        KnownDescriptorImplementation iDescriptorAssembly = iDescriptorAssemblies[iDescriptorAssemblies.Length - 1];
                        this.m_knownPluginsByType.Add(extensionType, iDescriptorAssembly);
                        returnDescriptors.Add(iDescriptorAssembly.ExtensionDescriptor);
                    }
                }
            }
        }
        private IEnumerable<KnownDescriptorImplementation> LoadFromDiskAssemblies()
        {
            foreach (var pattern in this.m_fileSearchPatterns)
            {
                var mappings = AssemblyLevelMappingAttribute.Find(typeof(IDeviceExtensionDescriptor), GlobalDefinitions.RetrievePluginAssemblies(pattern));
                foreach (AssemblyLevelMappingAttribute.Mapping mapping in mappings)
                {
                    // Load the assembly
                    KnownDescriptorImplementation con = null;
                    this.Logger.TraceDebug("Considering mapping: {0}", mapping.AssemblyFile);
                    try
                    {
                        // A load or create failure is logged and that mapping is skipped; other
                        // mappings continue.
                        var assembly = System.Reflection.Assembly.LoadFrom(mapping.AssemblyFile);
                        // If the created type is not an IDeviceExtensionDescriptor, the descriptor
                        // is null and that mapping is skipped.
                        var descriptor = assembly.CreateInstance(mapping.TypeFullName) as IDeviceExtensionDescriptor;
                        if (descriptor != null)
                        {
                            con = new KnownDescriptorImplementation(descriptor, assembly);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.RaiseAttentionWithContext("Failed to load plugin from disk");
                        this.Logger.TraceError(ex, "LoadFromDiskAssemblies: " + ex.Message);
                    }

                    if (con != null)
                    {
                        this.Logger.TraceDebug("Success, {0} implements {1}({2})", con.SourceAssembly.FullName, con.ExtensionDescriptor.ExtensionType, con.ExtensionDescriptor.ExtensionName);
                    }

                    if (con != null)
                    {
                        yield return con;
                    }

                }
            }
        }
        #endregion Methods

        #region Public Classes
        /// <summary>
        /// Container for a known plugin.
        /// </summary>
        public class KnownDescriptorImplementation : IComparable
        {
            #region Public Fields

            /// <summary>
            /// The extension descriptor.
            /// </summary>
            public readonly IDeviceExtensionDescriptor ExtensionDescriptor;

            /// <summary>
            /// The source assembly.
            /// </summary>
            public readonly System.Reflection.Assembly SourceAssembly;
            #endregion Public Fields

            #region Public Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="KnownDescriptorImplementation"/> class.
            /// Default KnownDescriptorImplementation.
            /// </summary>
            /// <param name="descriptor">The extension descriptor.</param>
            /// <param name="sourceAssembly">The assembly the descriptor was loaded from.</param>
            public KnownDescriptorImplementation(IDeviceExtensionDescriptor descriptor, System.Reflection.Assembly sourceAssembly)
            {
                this.ExtensionDescriptor = descriptor;
                this.SourceAssembly = sourceAssembly;
            }
            #endregion Public Constructors and Destructors

            #region Public Methods and Operators
            /// <summary>
            /// Compare curernt object with other object and
            /// determine if are equals.
            /// Compare the runtime version between two object.
            /// Larger version is greater.
            /// </summary>
            /// <param name="obj">
            /// Compare with current descriptor.
            /// </param>
            /// <returns>
            /// The <see cref="int"/>.
            /// </returns>
            public int CompareTo(object obj)
            {
                // Ordinal string comparison of runtime versions, so "v4.0.30319" sorts after
                // "v2.0.50727"; comparing against anything other than this type throws.
                return this.SourceAssembly.ImageRuntimeVersion.CompareTo((obj as KnownDescriptorImplementation).SourceAssembly.ImageRuntimeVersion);
            }
            #endregion Public Methods and Operators
        }
        #endregion
    }
}
