using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Collections.Concurrent;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.FeatureManagement;
using Lantedor.Platform.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Platform.Windows.Data.Modules;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Windows.Data.Actions;
using Lantedor.Synergis.Windows.Data.Application;
using Lantedor.Synergis.Windows.Data.Events;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Synergis.Windows.Data.Modules;
using Lantedor.Synergis.Windows.Data.Modules.Loaders;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Synergis.Windows.Data.Wizards;
using Lantedor.Windows.Data;
using Lantedor.Windows.Data.Diagnostics;
using Lantedor.Workspace;
using Lantedor.Workspace.Extensibility;
using Lantedor.Workspace.Interfaces.Modules;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
using PluginManager = Lantedor.Workspace.Modules.PluginManager;

namespace Lantedor.Synergis.Windows.Data
{
    ///<summary>
    /// Base class for a synergis module in a Workspace plugin.
    /// A Workspace module is responsible for loading a Workspace plugin.
    /// This class will go over all the types in the plugin's assembly, discover the ones implementing well-known Workspace interfaces, and register them in the Workspace.
    ///</summary>
    public abstract class ModuleBase : Lantedor.Workspace.Modules.ModuleBase
    {
        /// <summary>
        /// List of types declared in this module. Used to assist in the discovery of types.
        /// They will be handled differently depending on whether or not they should be loaded or unloaded.
        /// Types that should be loaded will be grouped by their loader, per priority, and loaded.
        /// Types that should be unloaded will be grouped by their loader, per inverse priority, and unloaded.
        /// </summary>
        private readonly IList<TypeDefinition> m_discoveredTypes = new List<TypeDefinition>();

        private IDictionary<Assembly, IList<Type>> m_discoverableAssemblies;

        private bool m_isTypesDiscovered;

        /// <summary>
        /// Gets the synergis application type, as provided by the workspace.
        /// </summary>
        protected virtual ApplicationType ApplicationType
        {
            get
            {
                // Unknown is used when there is no workspace yet. A workspace that does not
                // implement IApplicationAware makes the cast throw.
                var applicationType = ApplicationType.Unknown;
                if (Workspace != null)
                {
                    applicationType = ((IApplicationAware)Workspace).ApplicationType;
                }
                return applicationType;
            }
        }

        ///<summary>
        /// Gets the proxy from the workspace.
        ///</summary>
        protected IDatastoreProxy Proxy
        {
            get
            {
                // This throws if the workspace is not set yet.
                return Workspace.Proxy;
            }
        }

        ///<summary>
        /// Gets the workspace from the application.
        ///</summary>
        protected new IWorkspace Workspace
        {
            get { return (IWorkspace)base.Workspace; }
        }

        /// Dispose of resources for inheriting classes.
        ///
        /// The parameter disposing is true when called through user code, ie.Dispose() call.
        /// The parameter disposing is false when called through the GC.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the managed dispose path detaches the handler, so the workspace's module
                // list no longer keeps this module reachable.
                UnsubscribeWorkspaceModules();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when the workspace is initialized.
        /// </summary>
        protected virtual void OnWorkspaceInitialized()
        {
            // Subscribe to when the workspace's modules are loaded.
            if (Workspace != null && Workspace.Modules != null)
            {
                // If the modules are already loaded the event has already fired, so the handler is
                // called directly instead of subscribing.
                if (Workspace.Modules.IsLoaded)
                {
                    OnWorkspaceModuleLoaded();
                }
                else
                {
                    SubscribeWorkspaceModules();
                }
            }
        }

        /// <summary>
        /// Called when the workspace is initialized.
        /// </summary>
        /// <param name="e">The initialization event arguments.</param>
        protected override void OnWorkspaceInitialized(InitializedEventArgs e)
        {
            base.OnWorkspaceInitialized(e);

            OnWorkspaceInitialized();
        }

        /// <summary>
        /// Called after the workspace's modules have been loaded.
        /// Used to process types that needed the module list to be loaded in order to be processed.
        /// </summary>
        protected virtual void OnWorkspaceModuleLoaded()
        {

        }

        /// <summary>
        /// Called after the workspace's modules have been loaded.
        /// Used to process types that needed the module list to be loaded in order to be processed.
        /// </summary>
        protected virtual void OnWorkspaceModuleLoaded(object sender, EventArgs e)
        {
            OnWorkspaceModuleLoaded();
        }

        /// <summary>
        /// Add an assembly to the list of assemblies from which plugin modules will be discovered and loaded.
        /// </summary>
        /// <param name="assembly">The assembly containing the plugin modules.</param>
        /// <param name="discoverableTypes">An optional list of exportable types in the assembly.</param>
        public void AddDiscoverableAssembly(Assembly assembly, IList<Type> discoverableTypes)
        {
            // The dictionary is created on first use. Both null and empty mean no extra assemblies
            // in Discover.
            if (m_discoverableAssemblies == null)
            {
                m_discoverableAssemblies = new Dictionary<Assembly, IList<Type>>();
            }
            if (!m_discoverableAssemblies.ContainsKey(assembly))
            {
                m_discoverableAssemblies.Add(assembly, new List<Type>());
            }

            // discoverableTypes must not be null, because a foreach over null throws. Types are
            // appended without removing duplicates, and calling again for the same assembly adds
            // to its list.
            foreach (Type type in discoverableTypes)
            {
                m_discoverableAssemblies[assembly].Add(type);
            }
        }

        /// <summary>
        /// Add an assembly to the list of assemblies from which plugin modules will be discovered and loaded.
        /// </summary>
        /// <param name="assemblyFile">The parameter will be combined with the directory current assembly location to get the assembly file.</param>
        /// <param name="discoverableTypes">An optional list of exportable types in the assembly.</param>
        public void AddDiscoverableAssembly(string assemblyFile, IList<Type> discoverableTypes)
        {
            try
            {
                // The path is resolved against the folder of this executing assembly, not the
                // process working directory.
                var currentLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var assemblyFilePath = Path.Combine(currentLocation, assemblyFile);
                var assembly = Assembly.LoadFrom(assemblyFilePath);
                AddDiscoverableAssembly(assembly, discoverableTypes);
            }
            catch (Exception ex)
            {
                string message = string.Format("Unable to add discoverable assembly {0}", assemblyFile);
                ApplicationDiagnostic.Trace(message, ex);
            }
        }

        ///<summary>
        /// Initialize the workspace module.
        /// Initialize the loaders in addition to the ones in the base class.
        ///</summary>
        ///<param name="workspace">The Workspace client application.</param>
        public override void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            // Initialize loaders.
            // They will be used to discover and process Workspace plugin items.
            base.Initialize(workspace);

            // These loaders are added after base.Initialize, so the base class loaders stay in the
            // list. Discovery in Load covers every loader present at that time.
            Loaders.Add(new TaskExtensionBuildersLoader(Workspace));
            Loaders.Add(new ActionHandlersLoader(Workspace));
            Loaders.Add(new ActionConfigCtlsLoader(Workspace));
            Loaders.Add(new ConditionalTriggerCtlsLoader(Workspace));

            // These loaders are only needed by the configuration applications
            if (ApplicationType == ApplicationType.ConfigTool || ApplicationType == ApplicationType.SynergisCompact || FeatureAvailabilityManager.IsSecurityCenterCompact)
            {
                Loaders.Add(new ConfigurationCtlsLoader(Workspace));
                Loaders.Add(new ConfigurationPagesLoader(Workspace));
                Loaders.Add(new ConfigurationSubPagesLoader(Workspace));
                Loaders.Add(new CopyConfigProvidersLoader(Workspace));
                Loaders.Add(new DrillsDownLoader(Workspace));
            }

            // These loaders are only needed by the interactive applications
            if (ApplicationType == ApplicationType.AdministratorAndInteractive || ApplicationType == ApplicationType.SynergisCompactInteractive || ApplicationType == ApplicationType.InteractiveClient)
            {
                Loaders.Add(new ContentBuildersLoader(Workspace));
            }

            Loaders.Add(new Lantedor.Platform.Windows.Data.Modules.Loaders.InputListenerLoader(Workspace));
            Loaders.Add(new WizardsLoader(Workspace));
            Loaders.Add(new UnitEnrollersLoader(Workspace));
            Loaders.Add(new ContextualActionGroupsLoader(Workspace));
            Loaders.Add(new ContextualActionsLoader(Workspace));
            Loaders.Add(new EntitySearchProvidersLoader(Workspace));
            Loaders.Add(new SharedComponentsLoader(Workspace));
            Loaders.Add(new EventServiceExtendersLoader(Workspace));
            Loaders.Add(new TasksLoader(Workspace));
            Loaders.Add(new ReportsLoader(Workspace));
            Loaders.Add(new SystemStatusProvidersLoader(Workspace));
            Loaders.Add(new EntityBrowserItemsLoader(Workspace));
            Loaders.Add(new UnitSwapperLoader(Workspace));
            Loaders.Add(new AreaWidgetExtensionsLoader(Workspace));
            Loaders.Add(new AreaContentCommandHandlersLoader(Workspace));
            Loaders.Add(new DeviceStatusLoader(Workspace));
            Loaders.Add(new InitialConfigurationPagesLoader(Workspace));
            Loaders.Add(new Lantedor.Platform.Windows.Data.Modules.Loaders.WidgetsLoader(Workspace));

            // Do any additional initialization here.
            Initialize();
        }

        ///<summary>
        /// Load this module in the application.
        ///</summary>
        public override void Load()
        {
            try
            {
                // We do the discovery dynamically at runtime to discover new types if new assemblies are added at runtime.
                // The checks to see if a type should be loaded will be executed once for the discovery and the flag will never be altered afterwards whether or not the discovered items are loaded.
                if (m_isTypesDiscovered == false)
                {
                    // Discover the types and add them to the respective type loader.
                    // Use the generic type list provided in the loaders at initialisation time to find the types that can be leverage in the current context.
                    foreach (ILoader typeLoader in Loaders)
                    {
                        Discover(typeLoader.SupportedType);
                    }
                    
                    // Discovery runs once per module instance. Later calls to Load only recheck
                    // ShouldBeLoaded on the known types, so logging on or off changes what gets
                    // loaded. If discovery throws, this flag stays false and the next Load
                    // discovers again.
                    m_isTypesDiscovered = true;
                }

                var typeLoadersToLoad = new Dictionary<ILoader, IList<Type>>();
                var typeLoadersToUnload = new Dictionary<ILoader, IList<Type>>();

                // For each discovered types, based on its discoverability configuration, load or unload the type.
                foreach (var typeDefinition in m_discoveredTypes)
                {
                    // ShouldBeLoaded is read once per pass, because it can query the proxy and
                    // privileges and could change between reads.
                    var shouldBeLoaded = typeDefinition.ShouldBeLoaded;
                    if (shouldBeLoaded && !typeDefinition.IsLoaded)
                    {
                        FindAndAddToTypeLoader(typeLoadersToLoad, typeDefinition.Type);
                    }
                    else if (!shouldBeLoaded && typeDefinition.IsLoaded)
                    {
                        FindAndAddToTypeLoader(typeLoadersToUnload, typeDefinition.Type);
                    }
                }

                // Unload types.
                foreach (var typeLoader in typeLoadersToUnload.OrderByDescending(c => c.Key.Priority))
                {
                    // IsLoaded changes only when the loader reports success. A failed unload stays
                    // marked loaded and is tried again on the next Load call.
                    if (Unload(typeLoader.Key, typeLoader.Value))
                    {
                        foreach (Type type in typeLoader.Value)
                        {
                            foreach (TypeDefinition typeDefinition in m_discoveredTypes)
                            {
                                if (typeDefinition.Type == type)
                                {
                                    typeDefinition.IsLoaded = false;
                                }
                            }
                        }
                    }
                }

                // Load types.
                foreach (var typeLoader in typeLoadersToLoad.OrderBy(c => c.Key.Priority))
                {
                    // A failed load leaves IsLoaded false, so the type is offered again on the
                    // next Load call.
                    if (Load(typeLoader.Key, typeLoader.Value))
                    {
                        foreach (Type type in typeLoader.Value)
                        {
                            foreach (TypeDefinition typeDefinition in m_discoveredTypes)
                            {
                                if (typeDefinition.Type == type)
                                {
                                    typeDefinition.IsLoaded = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure during discovery, unload or load is traced and not rethrown. Work
                // done before the failure, such as loaders already run, is kept.
                ApplicationDiagnostic.Trace("An error occurred while loading module " + Name, e);
            }
        }

        ///<summary>
        /// Go over all the types in the Workspace plugin module's assembly, look for types implementing well-known Workspace interfaces, and register whatever type is found in the application, using the type's availability in the current context (offline vs online mode) as a selection factor.
        ///</summary>
        ///<param name="interfaceType">The type of the interface to search for in this assembly.</param>
        ///<returns>A list of types declared in the module that show the wanted behaviour.</returns>
        protected override IList<Type> Discover(Type interfaceType)
        {
            var ret = base.Discover(interfaceType);

            if (m_discoverableAssemblies != null && m_discoverableAssemblies.Count > 0)
            {
                foreach (var discoverableAssembly in m_discoverableAssemblies)
                {
                    // An assembly is scanned only when its registered types include one matching
                    // the interface, so registering an assembly with an empty list makes it
                    // contribute nothing.
                    if (discoverableAssembly.Value.Any(c => interfaceType.IsAssignableFrom(c) || c.IsSubclassOf(interfaceType)))
                    {
                        IList<Type> discoveredTypes = Discover(discoverableAssembly.Key, interfaceType);
                        if (discoveredTypes != null && discoveredTypes.Count > 0)
                        {
                            foreach (var discoveredType in discoveredTypes)
                            {
                                ret.Add(discoveredType);
                            }
                        }
                    }
                }
            }

            var remainingTypes = new List<Type>();
            foreach (var type in ret)
            {
                // Application type and machine filters are applied at discovery. A type rejected
                // here is never tracked, so it is never loaded during this module's lifetime.
                var loadable = IsApplicationTypeSupported(type) && IsMachineAllowed(type);
                if (loadable)
                {
                    AllowOfflineExecutionAttribute offlineTypes;
                    if (type.TryGetFirstAttribute(out offlineTypes))
                    {
                        // Offline types are recorded before any proxy-attribute check, so the
                        // proxy checks never apply to them.
                        if (m_discoveredTypes.All(c => c.Type != type))
                            m_discoveredTypes.Add(new TypeDefinition(Workspace, type, false, DiscoveredType.AvailableOffline));
                        continue;
                    }

                    var requiredProxy = false;
                    var attributeTypes = new List<Type>
                        {
                            typeof(FeatureAvailabilityAttribute),
                            typeof(PrivilegeSecurityAttribute),
                            typeof(AccessReservedToAdminAttribute),
                            typeof(AnyRequiredPrivilegesAttribute),
                            typeof(AssociatedFeatureFlagAttribute)
                        };

                    // A type needs the proxy if any listed attribute is present, including
                    // attributes that derive from them, since inherit is true. Such types wait for
                    // logon before they are evaluated.
                    requiredProxy = attributeTypes.Any(attributeRequiringProxy => type.GetCustomAttributes(attributeRequiringProxy, true).Any());

                    if (!requiredProxy)
                    {
                        // Discover runs once per loader, so a type that matches several loader
                        // interfaces comes through more than once. This check keeps one
                        // TypeDefinition per type.
                        if (m_discoveredTypes.All(c => c.Type != type))
                        {
                            m_discoveredTypes.Add(new TypeDefinition(Workspace, type, false, DiscoveredType.Normal));
                            remainingTypes.Add(type);
                        }                            
                    }                        
                    else if (m_discoveredTypes.All(c => c.Type != type))
                    {
                        m_discoveredTypes.Add(new TypeDefinition(Workspace, type, false, DiscoveredType.RequiredProxy));
                    }
                }
            }

            // Only newly added Normal types are returned. Offline and proxy-dependent types are
            // tracked in m_discoveredTypes but left out of the result.
            return remainingTypes;
        }

        ///<summary>
        /// Child classes may override this method to do additional initialization once the loaders are configured.
        ///</summary>
        protected virtual void Initialize()
        {
        }

        private string DisplayModulesTypes()
        {
            StringBuilder ret = new StringBuilder();
            foreach (var type in m_discoveredTypes)
            {
                ret.AppendLine(type.ToString());
            }
            return ret.ToString();
        }

        private void FindAndAddToTypeLoader(
            Dictionary<ILoader, IList<Type>> typeLoaders,
            Type type)
        {
            foreach (ILoader loader in Loaders)
            {
                // One type can match several loaders, and then it is added to each of them.
                if (loader.SupportedType.IsAssignableFrom(type) ||
                    type.IsSubclassOf(loader.SupportedType))
                {
                    if (!typeLoaders.ContainsKey(loader))
                    {
                        typeLoaders.Add(
                            loader,
                            new List<Type> { type });
                    }
                    else
                    {
                        typeLoaders[loader].Add(type);
                    }
                }
            }
        }

        private bool IsApplicationTypeSupported(Type type)
        {
            SupportedApplicationTypeAttribute supportedApplicationTypeAttribute;
            // A type without the attribute loads in every application type.
            var canBeLoaded = type.TryGetFirstAttribute(out supportedApplicationTypeAttribute) == false
                              || supportedApplicationTypeAttribute.ApplicationTypes.Contains(ApplicationType);
            return canBeLoaded;
        }

        private bool IsMachineAllowed(Type type)
        {
            AllowedMachinesAttribute allowedMachinesAttribute;
            // A type without the attribute is allowed on every machine.
            var isMachineAllowed = !type.TryGetFirstAttribute(out allowedMachinesAttribute) || allowedMachinesAttribute.IsAvailable;
            return isMachineAllowed;
        }

        private void SubscribeWorkspaceModules()
        {
            if (Workspace != null && Workspace.Modules != null)
            {
                Workspace.Modules.Loaded += OnWorkspaceModuleLoaded;
            }
            
        }

        private void UnsubscribeWorkspaceModules()
        {
            if (Workspace != null && Workspace.Modules != null)
            {
                Workspace.Modules.Loaded -= OnWorkspaceModuleLoaded;
            }
        }

        ///<summary>
        /// How a discovered type is to be loaded.
        /// AvailableOffline: the type has the AllowOfflineExecutionAttribute and can always be loaded.
        /// Normal: the type has no attribute requiring the proxy and can always be loaded.
        /// RequiredProxy: the type has attributes that need a logged on proxy to be validated.
        /// </summary>
        public enum DiscoveredType
        {
            AvailableOffline,
            Normal,
            RequiredProxy
        }

        ///<summary>
        /// Describes a discovered type, whether it is loaded and whether it should be loaded.
        /// </summary>
        private sealed class TypeDefinition
        {
            private readonly DiscoveredType m_discoveredType;
            
            /// <summary>
            /// Workspace used to validate the proxy state and the privileges; may be null.
            /// </summary>
            private readonly IWorkspace m_workspace;

            public bool IsLoaded { get; set; }

            /// <summary>
            /// This regulates if a type should be loaded into the applications, either offline or online mode.
            /// A type will be loaded if any of the following conditions is met during the discovery process.
            /// 1. The type has the AllowOfflineExecutionAttribute configured
            /// 2. The type has no attribute that will force the proxy to be initialized
            ///     -Basic types have no attribute and can be loaded right away
            /// 3. The type has one or more attribute forcing the proxy to be initialized
            ///     - FeatureAvailabilityAttribute or any attribute inheriting from it
            ///     - PrivilegeSecurityAttribute or any attribute inheriting from it
            ///     - AccessReservedToAdminAttribute or any attribute inheriting from it
            /// </summary>
            public bool ShouldBeLoaded
            {
                get
                {
                    // Normal types are always loadable and need no proxy.
                    if (m_discoveredType == DiscoveredType.Normal)
                    {
                        return true;
                    }
                    
                    if (m_discoveredType == DiscoveredType.RequiredProxy)
                    {
                        // A proxy-dependent type is never loaded before logon, because the code
                        // falls through to false. After logoff it becomes false again and the next
                        // Load unloads it.
                        if (m_workspace != null && m_workspace.Proxy != null && m_workspace.Proxy.Login.IsLoggedOn)
                        {
                            // All three checks must pass: licensed feature, privileges and feature
                            // flag.
                            return IsFeatureAvailable(Type) && IsPrivilegeGranted(Type) && IsFeatureFlagEnabled(Type, m_workspace.Proxy.FeatureFlagManager);
                        }
                    }
                    else if (m_discoveredType == DiscoveredType.AvailableOffline)
                    {
                        return true;
                    }
                    return false;
                }
            }

            public Type Type { get; private set; }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="workspace">Workspace object.</param>
            /// <param name="type">The type object with attribute.</param>
            /// <param name="isLoaded">Flag if this type is already loaded.</param>
            /// <param name="discoveredType">How the type was discovered.</param>
            public TypeDefinition(IWorkspace workspace, Type type, bool isLoaded, DiscoveredType discoveredType)
            {
                m_workspace = workspace;
                Type = type;
                IsLoaded = isLoaded;
                m_discoveredType = discoveredType;
            }

            public override string ToString()
            {
                return string.Format(
                                     "Type: {0}; ShouldBeLoaded: {1}; IsLoaded: {2}; DiscoveredType: {3}",
                                     Type,
                                     ShouldBeLoaded,
                                     IsLoaded,
                                     m_discoveredType);
            }

            private bool IsFeatureAvailable(Type type)
            {
                return FeatureAvailabilityManager.Instance.IsAvailable(type);
            }

            private bool IsFeatureFlagEnabled(Type type, IWFFeatureFlag featureFlagManager)
            {
                // inherit is true, so flag attributes declared on base classes also count.
                var requiredFeatureFlags = type.GetCustomAttributes(typeof(AssociatedFeatureFlagAttribute), true).OfType<AssociatedFeatureFlagAttribute>().ToList();

                // With no AssociatedFeatureFlag attributes the check passes. With several
                // attributes, one enabled flag is enough.
                return requiredFeatureFlags.Count == 0 || requiredFeatureFlags.Any(attribute => featureFlagManager.IsFeatureEnabled(attribute));
            }

            private bool IsPrivilegeGranted(Type type)
            {
                if (m_workspace != null && m_workspace.Proxy != null && m_workspace.Proxy.Login.IsLoggedOn)
                {
                    // if the current user happens to be the administrator, then forget all the other privileges validation and allow him to load the type
                    if(m_workspace.Proxy.IsAdministrator)
                        return true;

                    // if the type need privilege verification
                    AccessReservedToAdminAttribute attribute;
                    // The user is known not to be an administrator here, so an admin-reserved type
                    // always yields false.
                    if (type.TryGetFirstAttribute(out attribute))
                    {
                        // in the previous condition we have validated that the user was not the administrator, therefore the type should not be loaded
                        return m_workspace.Proxy.IsAdministrator;
                    }

                    var requiredPrivileges = type.GetCustomAttributes(typeof(PrivilegeSecurityAttribute), true);
                    
                    if (requiredPrivileges.Any())
                    {
                        // The attributes are ORed and the privileges inside each one are ANDed.
                        // For example, with attributes {A,B} and {C}, a user holding only C passes
                        // and a user holding only A fails.
                        foreach (PrivilegeSecurityAttribute privilegeAttributes in requiredPrivileges)
                        {
                            // Validate that this role has all the required privilege for this module:
                            if (privilegeAttributes.RequiredPrivileges.All(privilege => m_workspace.Privileges.HasPrivilege(privilege)))
                                return true;
                        }
                        return false;
                    }
                }
                // Reached when the type has no privilege attributes or the user is not logged on.
                // ShouldBeLoaded only calls this after checking logon.
                return true;
            }
        }
    }
}
