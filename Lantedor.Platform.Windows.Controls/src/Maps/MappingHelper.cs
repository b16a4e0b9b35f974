namespace Lantedor.Platform.Windows.Controls.Maps
{
    #region

    // System
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;

    // Lantedor

    using Lantedor.Diagnostics.Logging;
    using Lantedor.Mapping.Interface;
    using Lantedor.Reflection;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common;
    using static Lantedor.Synergis.Common.Config.Define;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.Services;
    using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;
    using Lantedor.Synergis.Windows.Data.FeatureManager;
    using Lantedor.Workspace;
    #endregion

    /// <summary>
    /// Manages with the MAP engines
    /// </summary>
    public class MappingHelper
    {
        /// <summary>
        /// The filename of the ExcludedMapProviders serialized file
        /// </summary>
        public static readonly string Filename = "ExcludedMapProviders.xml";

        /// <summary>
        /// The BeNomad Map Provider id.
        /// </summary>
        public static readonly Guid BeNomadProviderId = new Guid("{aef66392-87a1-4f8b-a281-ab12691fb8ee}");

        /// <summary>
        /// The Esri Map Provider id.
        /// </summary>
        public static readonly Guid EsriProviderId = new Guid("{2F3A8F7A-51F4-4558-970F-0521687B661E}");

        private readonly ILogger Logger;

        private static MappingHelper s_instance;

        private readonly IList<Type> m_mapEngineTypes = new List<Type>();

        /// <summary>
        /// List of available map options provider
        /// </summary>
        private readonly IList<Type> m_mapOptionsTypes = new List<Type>();

        /// <summary>
        /// List of available geodecoders provider
        /// </summary>
        private readonly IList<Type> m_mapGeoDecoders = new List<Type>();

        /// <summary>
        /// Fills the three type lists once from the engine plug-in assemblies. Later installs are
        /// not seen by this instance.
        /// </summary>
        private MappingHelper()
        {
            Logger = GlobalLogManager.GetClassLogger(typeof(MappingHelper));
            // The Contains check keeps each type once if the scan yields it more than once. List
            // order follows scan order, which decides which match Create and FindMappingType use
            // first.
            foreach (var type in AssemblyHelper.GetTypes("Lantedor.Mapping.Engine.*.dll", typeof(IMapEngine)))
            {
                if (!m_mapEngineTypes.Contains(type))
                {
                    m_mapEngineTypes.Add(type);
                }
            }

            // Same scan and duplicate rule as above, for option types.
            foreach (var type in AssemblyHelper.GetTypes("Lantedor.Mapping.Engine.*.dll", typeof(IMapOptions)))
            {
                if (!m_mapOptionsTypes.Contains(type))
                {
                    m_mapOptionsTypes.Add(type);
                }
            }

            // Same scan and duplicate rule as above, for geocoder types.
            foreach (var type in AssemblyHelper.GetTypes("Lantedor.Mapping.Engine.*.dll", typeof(IMapGeodecoder)))
            {
                if (!m_mapGeoDecoders.Contains(type))
                {
                    m_mapGeoDecoders.Add(type);
                }
            }
        }

        /// <summary>
        /// Shared instance accessor
        /// </summary>
        public static MappingHelper Instance
        {
            get
            {
                // Created on first access, so the assembly scan happens then rather than at
                // startup.
                if (s_instance == null)
                {
                    s_instance = new MappingHelper();
                }

                return s_instance;
            }
        }

        /// <summary>
        /// Type of engine available
        /// </summary>
        public IList<Type> MapEngineTypes
        {
            get
            {
                return m_mapEngineTypes;
            }
        }

        /// <summary>
        /// Type of maps options available
        /// </summary>
        public IList<Type> MapOptions
        {
            get
            {
                return m_mapOptionsTypes;
            }
        }

        /// <summary>
        /// Type of geodecoders available
        /// </summary>
        public IList<Type> MapGeoDecoders
        {
            get
            {
                return m_mapGeoDecoders;
            }
        }

        /// <summary>
        /// Reads the ids of excluded providers from the file in machine application data,
        /// serialized as a List&lt;Guid&gt;. Returns an empty list when the file does not exist.
        /// </summary>
        public static List<Guid> RetrieveExcludedProviders()
        {
            var filename = GetFilePath(Filename);
            var ret = new List<Guid>();
            var deSerializer = new XmlSerializer(typeof(List<Guid>));

            if (File.Exists(filename))
            {
                using (var inputStream = File.Open(filename, FileMode.Open, FileAccess.Read))
                {
                    using (var reader = XmlReader.Create(inputStream))
                    {
                        ret = (List<Guid>)deSerializer.Deserialize(reader);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns true if a proper license has been acquired to use the given map engine.
        /// </summary>
        /// <param name="mapEngineId">Map engine to check license for.</param>
        public bool IsLicenseAvailable(Guid mapEngineId)
        {
            // Esri counts as licensed only when both features are available. Every other provider
            // id is always reported as licensed, whatever the feature state.
            var esriEngineLicensed = FeatureAvailabilityManager.Instance.IsAvailable(new[] { "F2F08CAC-A74A-4BBD-8BEC-8804CE99039E" });
            var esriEngineWifiOnlyLicensed = FeatureAvailabilityManager.Instance.IsAvailable(new[] { "A518242D-8164-44DD-A1DC-D26BB2F23D29" });

            return
                mapEngineId != EsriProviderId ||
                (esriEngineLicensed && esriEngineWifiOnlyLicensed);
        }

        /// <summary>
        /// Same rule as the id overload, keyed by mapping type: only Esri depends on the two
        /// features.
        /// </summary>
        public bool IsLicenseAvailable(MappingType mapType)
        {
            var esriEngineLicensed = FeatureAvailabilityManager.Instance.IsAvailable(new[] { "F2F08CAC-A74A-4BBD-8BEC-8804CE99039E" });
            var esriEngineWifiOnlyLicensed = FeatureAvailabilityManager.Instance.IsAvailable(new[] { "A518242D-8164-44DD-A1DC-D26BB2F23D29" });

            return
                mapType != MappingType.Esri ||
                (esriEngineLicensed && esriEngineWifiOnlyLicensed);
        }

        /// <summary>
        /// Checks if a provider is supported on client application
        /// </summary>
        /// <param name="providerId">provider id to test</param>
        /// <returns></returns>
        public bool IsSupported(Guid providerId, ApplicationType applicationType)
        {
            // Uses the strict lookup so that the BeNomad and Esri ids resolve to their own types
            // even when no engine plug-in carries them. With FindMappingType they would fall back
            // to Lantedor and always count as supported.
            var providerType = FindMappingTypeStrict(providerId);

            return IsSupported(providerType, applicationType);
        }

        /// <summary>
        /// Checks if a provider is supported on a specific application
        /// </summary>
        /// <returns></returns>
        public bool IsSupported(MappingType mappingType, ApplicationType applicationType)
        {
            // BeNomad and ArcGIS are not supported on these applications
            if ((applicationType == ApplicationType.Sallet ||
                 applicationType == ApplicationType.SalletAnalytic) &&
                (mappingType == MappingType.BeNomad ||
                 mappingType == MappingType.Esri))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates an instance of IMapEngine from an engine id.
        /// </summary>
        /// <param name="workspace"></param>
        /// <param name="providerId">Engine ID, 'Guid.Empty' if unknow</param>
        /// <returns>Map engine implementation</returns>
        public IMapEngine Create(IWorkspace workspace, Guid providerId)
        {
            // Unknown ids resolve to Lantedor in FindMappingType, so this builds the Lantedor engine
            // for them rather than returning null.
            var mappingType = FindMappingType(providerId);
            return Create(workspace, mappingType);
        }

        /// <summary>
        /// Creates an instance of IMapEngine from an engine id.
        /// </summary>
        /// <param name="workspace"></param>
        /// <param name="mappingType">Mapping type of the engine</param>
        /// <returns>Map engine implementation</returns>
        public IMapEngine Create(IWorkspace workspace, MappingType mappingType)
        {
            Guard.ArgumentNotNull(workspace, "workspace");
            IMapEngine mapEngine = null;
            // WMS has no engine of its own here and is served by the Lantedor engine.
            if (mappingType == MappingType.Wms)
            {
                return Create(workspace, MappingType.Lantedor);
            }

            var diagnosticService = workspace?.Services.Get<IDiagnosticService>();

            foreach (var type in m_mapEngineTypes)
            {
                // Only types with exactly one MappingTypeAttribute can match here. FindMappingType
                // and GetMappingTypeAttribute instead take the first of any number, so a type with
                // two attributes is found by id but never built.
                var attributes = (MappingTypeAttribute[])type.GetCustomAttributes(typeof(MappingTypeAttribute), false);
                if (attributes.Length == 1 && attributes[0].Type == mappingType)
                {
                    try
                    {
                        // The as cast yields null if the type does not implement IMapEngine. The
                        // options cast then also yields null and loading is skipped.
                        mapEngine = Activator.CreateInstance(type) as IMapEngine;
                        var mapEngineOptions = mapEngine as IMapEngineOptions;
                        if (mapEngineOptions != null)
                        {
                            // Saved engine settings are read as a byte array from the "Visuals"
                            // workspace options under "MapEngineOptions". A missing section or
                            // value leaves the engine's defaults.
                            var visualOptions = workspace.Options["Visuals"];
                            if (visualOptions != null)
                            {
                                var data =
                                    (byte[])visualOptions["MapEngineOptions"];
                                if (data != null)
                                {
                                    mapEngineOptions.LoadOptions(data);
                                }
                            }
                        }

                        // Stops at the first matching type that was built without error. After an
                        // exception the loop goes on to any other type with the same mapping type.
                        break;
                    }
                    catch (Exception e)
                    {
                        // Failures are only traced, and only when the workspace offers a
                        // diagnostic service. The caller never sees the exception.
                        if (diagnosticService != null)
                        {
                            diagnosticService.Trace("Unable to build the desired mapping engine", e);
                        }
                    }
                }
            }

            // Null when no plug-in type carries the requested mapping type.
            return mapEngine;
        }

        /// <summary>
        /// Retrieves the default provider ID from a proxy.
        /// </summary>
        /// <param name="proxy">The Proxy that holds the default settings.</param>
        /// <returns>Returns the default provider ID or Guid.Empty if not found.</returns>
        public Guid GetDefaultProviderId(IDatastoreProxy proxy)
        {
            // Each call reads and deserializes the map manager element again. Nothing here caches
            // it.
            var mapManagementSerialized = proxy.EntityManager.SystemConfiguration.GetSystemConfigElement(
                SystemConfigurationType.External_Systems_Map_Manager,
                Guids.SystemConfiguration);
            var mapManagement = XmlMapManagement.Deserialize(mapManagementSerialized);
            if (mapManagement.MapProviders.Any())
            {
                // If several providers are flagged default, the first one in the list wins.
                // Guid.Empty is returned when none is flagged.
                var defaultProvider = mapManagement.MapProviders.FirstOrDefault(p => p.IsDefault);
                if (defaultProvider != null)
                {
                    return defaultProvider.ProviderId;
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Gets the name of the specified mapping type.
        /// </summary>
        /// <param name="providerId">The mapping type id.</param>
        /// <returns>The mapping type name.</returns>
        public string GetMappingTypeName(Guid providerId)
        {
            var mappingType = FindMappingType(providerId);
            return GetMappingTypeName(mappingType);
        }

        /// <summary>
        /// Gets the name of the specified mapping type.
        /// </summary>
        /// <param name="mappingType">The mapping type id.</param>
        /// <returns>The mapping type name.</returns>
        public string GetMappingTypeName(MappingType mappingType)
        {
            switch (mappingType)
            {
                case MappingType.BeNomad:
                    {
                        // Only the BeNomad name is localized. The others are fixed strings.
                        return TLanguage.GetString((int)ClientLibrarySentinelLanguageResources.BeNomadMap);
                    }

                case MappingType.Bing:
                // Aerial shares the Bing name.
                case MappingType.Aerial:
                    {
                        return "Bing";
                    }

                case MappingType.Esri:
                    {
                        return "Esri";
                    }

                case MappingType.Google:
                    {
                        return "Google";
                    }

                case MappingType.Navtec:
                    {
                        return "Navteq";
                    }

                case MappingType.Osm:
                    {
                        return "Open Street Map";
                    }

                case MappingType.Lantedor:
                    {
                        return "Lantedor";
                    }

                case MappingType.Yahoo:
                    {
                        return "Yahoo";
                    }

                case MappingType.Wmts:
                    {
                        return "WMTS";
                    }

                case MappingType.Wms:
                    {
                        return "WMS";
                    }

                default:
                    {
                        break;
                    }
            }

            // Null for Unknown and any mapping type not listed above.
            return null;
        }

        /// <summary>
        /// Get the map provider configuration by a mapping type.
        /// </summary>
        /// <param name="proxy">The proxy</param>
        /// <param name="mappingType">The mapping provider</param>
        /// <returns>The configuration of the map provider, null if no mapping provider has been found</returns>
        public XmlMapProviderConfiguration GetProviderByMappingType(IDatastoreProxy proxy, MappingType mappingType)
        {
            var mapManagementSerialized = proxy.EntityManager.SystemConfiguration.GetSystemConfigElement(
                SystemConfigurationType.External_Systems_Map_Manager,
                Guids.SystemConfiguration);
            var mapManagementSettings = XmlMapManagement.Deserialize(mapManagementSerialized);
            if (mapManagementSettings.MapProviders.Any())
            {
                var mapProvider = mapManagementSettings.MapProviders
                                                       .FirstOrDefault(p => p.MappingType == mappingType);
                if (mapProvider != null)
                {
                    return mapProvider;
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves the map provider configuration by its provider id.
        /// </summary>
        /// <param name="proxy">Proxy holding the provider configuration.</param>
        /// <param name="providerId">Provider ID.</param>
        /// <returns>Returns the provider configuration matching the given provider id.</returns>
        public XmlMapProviderConfiguration GetProviderById(IDatastoreProxy proxy, Guid providerId)
        {
            var mapManagementSerialized =
                proxy.EntityManager.SystemConfiguration.GetSystemConfigElement(
                    SystemConfigurationType.External_Systems_Map_Manager,
                    Guids.SystemConfiguration);
            var mapManagementSettings = XmlMapManagement.Deserialize(mapManagementSerialized);
            if (mapManagementSettings.MapProviders.Any())
            {
                var mapProvider = mapManagementSettings.MapProviders.FirstOrDefault(p => p.ProviderId == providerId);
                if (mapProvider != null)
                {
                    return mapProvider;
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves the map provider name by its provider id.
        /// </summary>
        /// <param name="proxy">Proxy holding the provider configuration.</param>
        /// <param name="providerId">Provider ID.</param>
        /// <returns>Returns the provider name matching the given provider id.</returns>
        public string GetProviderName(IDatastoreProxy proxy, Guid providerId)
        {
            var mapManagementSerialized =
                proxy.EntityManager.SystemConfiguration.GetSystemConfigElement(
                    SystemConfigurationType.External_Systems_Map_Manager,
                    Guids.SystemConfiguration);
            var mapManagementSettings = XmlMapManagement.Deserialize(mapManagementSerialized);
            if (mapManagementSettings.MapProviders.Any())
            {
                var mapProvider = mapManagementSettings.MapProviders.FirstOrDefault(p => p.ProviderId == providerId);
                if (mapProvider != null)
                {
                    return mapProvider.Name;
                }
            }

            // Unlike GetProviderById, an unknown id gives an empty string rather than null.
            return string.Empty;
        }

        /// <summary>
        /// Gets the mapping provider id.
        /// </summary>
        /// <param name="mapEngine"></param>
        /// <returns></returns>
        public static Guid GetMappingIdentifier(IMapEngine mapEngine)
        {
            var attr = GetMappingTypeAttribute(mapEngine);
            // Guid.Empty when the engine is null or its type lacks the attribute.
            return attr != null ? attr.Id : Guid.Empty;
        }

        /// <summary>
        /// Gets the mapping type.
        /// </summary>
        /// <param name="mapEngine"></param>
        /// <returns></returns>
        public static MappingType GetMappingType(IMapEngine mapEngine)
        {
            var attr = GetMappingTypeAttribute(mapEngine);
            // Unknown when the engine is null or its type lacks the attribute.
            return attr != null ? attr.Type : MappingType.Unknown;
        }

        /// <summary>
        /// Returns the mapping type of the map engine given a specified provider id.
        /// </summary>
        /// <param name="providerId">Provider ID of the desired map engine.</param>
        /// <returns></returns>
        public MappingType FindMappingType(Guid providerId)
        {
            // Only the first MappingTypeAttribute of each type is compared. Types are tried in
            // scan order.
            foreach (var type in m_mapEngineTypes)
            {
                var attributes = type.GetCustomAttributes(typeof(MappingTypeAttribute), false);
                if (attributes.Length > 0)
                {
                    var attribute = (MappingTypeAttribute)attributes[0];
                    if (attribute.Id == providerId)
                    {
                        return attribute.Type;
                    }
                }
            }

            // Any id with no matching plug-in, Guid.Empty included, resolves to Lantedor. This
            // method therefore never returns Unknown.
            return MappingType.Lantedor;
        }

        /// <summary>
        /// Gets the specified mapping type that corresponds to the current provider id.
        /// The identifier must match the mapping type.
        /// </summary>
        /// <param name="providerId">Provider id to test.</param>
        /// <returns>The mapping type</returns>
        public MappingType FindMappingTypeStrict(Guid providerId)
        {
            // The two fixed ids are checked before the plug-in scan, so they map to BeNomad and
            // Esri even if those engine assemblies are not installed.
            if (providerId == BeNomadProviderId)
            {
                return MappingType.BeNomad;
            }

            if (providerId == EsriProviderId)
            {
                return MappingType.Esri;
            }

            return FindMappingType(providerId);
        }

        /// <summary>
        /// Reads the client id associated with the given provider.
        /// </summary>
        /// <param name="workspace"></param>
        /// <param name="providerId"></param>
        /// <returns></returns>
        public static string GetMapProviderClientId(IWorkspace workspace, Guid providerId)
        {
            var clientId = string.Empty;
            var mapManagement = GetMapManagementSettings(workspace);
            if (mapManagement != null)
            {
                // Returns the LicenseKey of the first provider with this id. An empty string is
                // returned when there is no match or no settings could be read.
                foreach (var provider in mapManagement.MapProviders.Where(provider => provider.ProviderId == providerId))
                {
                    return provider.LicenseKey;
                }
            }

            return clientId;
        }

        /// <summary>
        /// Gets the maps settings
        /// </summary>
        /// <param name="workspace"></param>
        /// <returns></returns>
        public static XmlMapManagement GetMapManagementSettings(IWorkspace workspace)
        {
            XmlMapManagement mapManagementSettings = null;

            // A direct cast: a workspace that does not implement this interface throws
            // InvalidCastException, while a null workspace yields null settings.
            var workspaceEpsilon = (Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace)workspace;
            var systemConfiguration = workspaceEpsilon?.Proxy.EntityManager.SystemConfiguration;
            if (systemConfiguration != null)
            {
                var mapManagementSerialized = systemConfiguration
                    .GetSystemConfigElement(
                        SystemConfigurationType.External_Systems_Map_Manager,
                        Guids.SystemConfiguration);
                mapManagementSettings = XmlMapManagement.Deserialize(mapManagementSerialized);
            }

            return mapManagementSettings;
        }

        /// <summary>
        /// Configures an instance of an ESRI Map Engine by using the license information in the system configuration.
        /// </summary>
        /// <param name="proxy">The datastore proxy used to retrieve the system configuration.</param>
        /// <param name="mapEngine">The map engine instance to configure.</param>
        public static void ConfigureMapEngine(IDatastoreProxy proxy, IMapEngine mapEngine)
        {
            // Try to cast the map engine to an ESRI Map Engine.
            var esriMapEngine = mapEngine as IEsriLicensedMapEngine;
            // Engines that are not Esri-licensed are returned unchanged.
            if (esriMapEngine == null)
            {
                return;
            }

            // Any failure reading the configuration or initializing the engine is swallowed, and
            // the engine stays uninitialized.
            try
            {
                var systemConfiguration = proxy.EntityManager.SystemConfiguration;
                var mapServerSettingsSerialized =
                    systemConfiguration.GetSystemConfigElement(
                        SystemConfigurationType.External_Systems_Map_Manager,
                        Guids.SystemConfiguration);
                var mapServerSettings = XmlMapManagement.Deserialize(mapServerSettingsSerialized);
                var mapProvider = mapServerSettings.MapProviders.FirstOrDefault(m => m.MappingType == MappingType.Esri);
                // The engine is initialized only when an Esri provider exists and carries ArcGIS
                // licence data. Otherwise it is left untouched.
                if (mapProvider?.ArcGISLicense != null)
                {
                    var esriLicense = new EsriLicense()
                    {
                        License = mapProvider.ArcGISLicense.License,
                        ClientId = mapProvider.ArcGISLicense.ClientId,
                        LicenseCode = mapProvider.ArcGISLicense.LicenseCode,
                        LicenseParameters = mapProvider.ArcGISLicense.LicenseParameters
                    };
                    esriMapEngine.Initialize(esriLicense);
                }
            }
            catch (Exception)
            {
                // swallow, will ask license.
            }
        }

        /// <summary>
        /// Configures the map geocoder.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="geocoder">The geocoder.</param>
        public static void ConfigureMapGeocoder(IDatastoreProxy proxy, IMapGeodecoder geocoder)
        {
            var systemConfiguration = proxy.EntityManager.SystemConfiguration;
            var mapServerSettingsSerialized = systemConfiguration
                                              .GetSystemConfigElement(
                SystemConfigurationType.External_Systems_Map_Manager,
                Guids.SystemConfiguration);
            var mapServerSettings = XmlMapManagement.Deserialize(mapServerSettingsSerialized);
            // The provider is chosen by the geocoder's own mapping type, first match wins. If none
            // matches, null is passed on and the geocoder is left uninitialized.
            var mapProvider = mapServerSettings.MapProviders.FirstOrDefault(m => m.MappingType == geocoder.MappingType);
            ConfigureMapGeocoder(mapProvider, geocoder);
        }

        /// <summary>
        /// Configures the map geocoder.
        /// </summary>
        /// <param name="mapProvider">The map provider</param>
        /// <param name="geocoder">The geocoder.</param>
        public static void ConfigureMapGeocoder(XmlMapProviderConfiguration mapProvider, IMapGeodecoder geocoder)
        {
            // A null provider makes this a no-op, so the geocoder keeps whatever state it had.
            if (mapProvider != null)
            {
                var geocodingOptions = new GeocodingOptions
                {
                    LicenseKey = mapProvider.LicenseKey,
                    Password = mapProvider.Password,
                    Username = mapProvider.Username,
                    UserAuthentication = mapProvider.UseAuthentication,
                    UrlAddress = mapProvider.GeocodingUri
                };

                // The Esri licence is attached only when the provider has ArcGIS licence data.
                // Other providers get the plain credentials only.
                if (mapProvider.ArcGISLicense != null)
                {
                    var license = new EsriLicense()
                    {
                        License = mapProvider.ArcGISLicense.License,
                        ClientId = mapProvider.ArcGISLicense.ClientId,
                        LicenseCode = mapProvider.ArcGISLicense.LicenseCode,
                        LicenseParameters = mapProvider.ArcGISLicense.LicenseParameters
                    };
                    geocodingOptions.EsriLicense = license;
                }

                geocoder.Initialize(geocodingOptions);
            }
        }

        /// <summary>
        /// Reads the first MappingTypeAttribute declared on the engine's own type, not inherited
        /// ones. Null for a null engine or no attribute.
        /// </summary>
        private static MappingTypeAttribute GetMappingTypeAttribute(IMapEngine mapEngine)
        {
            MappingTypeAttribute attr = null;
            if (mapEngine != null)
            {
                var type = mapEngine.GetType();
                var attributes = type.GetCustomAttributes(typeof(MappingTypeAttribute), false);
                if (attributes.Length > 0)
                {
                    attr = (MappingTypeAttribute)attributes[0];
                }
            }

            return attr;
        }

        private static string GetFilePath(string fileName)
        {
            // The file lives under machine-wide application data, shared by all users of the
            // machine.
            return Path.Combine(Product.MachineApplicationData, fileName);
        }
    }
}
