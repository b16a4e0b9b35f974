using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Windows.Data.Diagnostics;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Maps.Common;

namespace Lantedor.Platform.Maps.Helpers
{
    /// <summary>
    /// MapObjectFactory provides access to various map objects.
    /// </summary>
    public static class MapObjectFactory
    {
        private static readonly Dictionary<Guid, Type> s_types = new Dictionary<Guid, Type>();
        private static readonly List<Assembly> s_assemblies = new List<Assembly>();
        private static readonly HashSet<Guid> s_unknowns = new HashSet<Guid>();
        private static readonly HashSet<Guid> s_crashers = new HashSet<Guid>();
        private static readonly HashSet<MapObjectAttribute> s_mapObjectAttributes = new HashSet<MapObjectAttribute>();
        private static readonly List<Type> s_attributes = new List<Type>(2);
        private static Type m_sdkType;
        private static Type m_adapterType;
        private static MethodInfo m_miToInternal;
        /// <summary>
        /// Read once when the class is first used; a license change later in the process is not
        /// picked up.
        /// </summary>
        private static readonly bool s_isStandardLicense = FeatureAvailabilityManager.Instance.IsAvailable("39889E92-6622-44E2-B08D-3D7C3FC50D03");

        static MapObjectFactory()
        {
            // The local attribute is always searched; the kit attribute is added only when its
            // assembly can be loaded.
            s_attributes.Add(typeof(MapObjectAttribute));
            Type type = Type.GetType("Lantedor.Sdk.Entities.Maps.MapObjectAttribute,Lantedor.Sdk");
            if (type != null)
            {
                s_attributes.Add(type);
            }
            // Kit types must be resolved before discovery so that creation can tell kit kinds from
            // local ones.
            EnsureRetrieveTypes();
            // Only this assembly is scanned up front; other assemblies are scanned lazily on the
            // first unknown id.
            DiscoverTypes(Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Creates an IMapObject from its unique ID.
        /// </summary>
        /// <param name="typeGuid">Type Guid to create.</param>
        /// <returns>An IMapObject.</returns>
        public static IMapObject CreateMapObject(Guid typeGuid)
        {
            object actual;
            return CreateMapObject(typeGuid, out actual);
        }

        /// <summary>
        /// Creates an IMapObject from its entity type.
        /// </summary>
        /// <param name="entityType">Entity type to create.</param>
        /// <param name="subType">Entity subType.</param>
        /// <returns>An IMapObject.</returns>
        public static IMapObject CreateMapObject(EntityType entityType, byte subType)
        {
            object actual;
            // An unmatched entity type gives Guid.Empty, which normally resolves to no type and so
            // to null.
            return CreateMapObject(GetMapObjectType(entityType, subType), out actual);
        }

        /// <summary>
        /// Creates an IMapObject from its entity type.
        /// </summary>
        /// <param name="entityType">Entity type to create.</param>
        /// <returns>An IMapObject.</returns>
        public static IMapObject CreateMapObject(EntityType entityType)
        {
            return CreateMapObject(GetMapObjectType(entityType));
        }

        /// <summary>
        /// Gets the supported API EntityTypes.
        /// </summary>
        /// <returns>A collection of EntityTypes and their sub types.</returns>
        public static IEntityTypeCollection GetSupportedEntityTypes()
        {
            EntityTypeCollection types = new EntityTypeCollection();

            lock (s_types)
            {
                //Get all map objects types
                foreach (MapObjectAttribute att in s_mapObjectAttributes)
                {
                    // Kinds whose feature is unavailable are left out, so the result can change
                    // with licensing.
                    if (FeatureAvailabilityManager.Instance.IsAvailable(GetMapObjectType(att.Type)))
                    {
                        // Only the first attribute for each entity type and sub type pair is
                        // added, so duplicates do not repeat in the result.
                        if (types.Contains(att.EntityType) && (types[att.EntityType]?.Contains(att.SubType) ?? false))
                        {
                            continue;
                        }
                        
                        types.Add(att.EntityType, new byte[] { att.SubType });
                    }
                }
            }

            return types;
        }

        /// <summary>
        /// Gets the map object type from an entity type.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <returns>The associated map object type.</returns>
        public static Guid GetMapObjectType(EntityType entityType)
        {
            // The sub type defaults to zero.
            return GetMapObjectType(entityType, byte.MinValue);
        }

        /// <summary>
        /// Gets the map object type from an entity type.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="subType">The entity sub type.</param>
        /// <returns>The associated map object type.</returns>
        public static Guid GetMapObjectType(EntityType entityType, byte subType)
        {
            Guid guid = Guid.Empty;
            lock (s_types)
            {
                // With no attributes registered, the result stays Guid.Empty.
                if (s_mapObjectAttributes.Any())
                {
                    // When several kinds claim the same entity type and sub type, whichever the
                    // set yields first is returned.
                    var moa = s_mapObjectAttributes.FirstOrDefault(a => a.EntityType.Equals(entityType) && a.SubType == subType);
                    if (moa != null)
                    {
                        guid = moa.Type;
                    }
                }
            }
            return guid;
        }

        /// <summary>
        /// Creates an instance of a map object.
        /// </summary>
        /// <typeparam name="T">Type to create.</typeparam>
        /// <param name="proxy">The proxy.</param>
        /// <param name="mapId">The map's id.</param>
        /// <param name="source">The src object.</param>
        /// <returns>The actual object created.</returns>
        public static T CreateMapObject<T>(IDatastoreProxy proxy, Guid mapId, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject source) where T : MapObject
        {
            // Yields null both when creation fails and when the object is not of type T.
            return (CreateMapObject(proxy, mapId, source)) as T;
        }

        /// <summary>
        /// Creates an instance of a map object.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="mapId">The map's id.</param>
        /// <param name="source">The src object.</param>
        /// <returns>The actual object created.</returns>
        public static MapObject CreateMapObject(IDatastoreProxy proxy, Guid mapId, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject source)
        {
            // Null is returned when the kind cannot be created, so callers must check before use.
            MapObject render = CreateMapObject(source.Type) as MapObject;

            if (render != null)
            {
                // The proxy is set before the properties and deserialization, which may need it.
                render.Initialize(proxy);

                render.Longitude = source.Longitude;
                render.Latitude = source.Latitude;
                render.Link = source.Link;

                render.File = source.File;
                render.Data = source.Data;
                // Data is assigned first and then deserialized in the context of the given map.
                render.Deserialize(mapId, render.Data);
            }

            return render;
        }

        /// <summary>
        /// Creates an IMapObject from its unique ID.
        /// </summary>
        /// <param name="typeGuid">Type Guid to create.</param>
        /// <param name="built">Actual object that has been built to resolve the request.</param>
        /// <returns>An IMapObject.</returns>
        public static IMapObject CreateMapObject(Guid typeGuid, out object built)
        {
            built = null;
            IMapObject mapObject = null;
            Type type = GetMapObjectType(typeGuid);
            // Unknown ids and unlicensed features both yield null rather than throwing.
            if (type != null && FeatureAvailabilityManager.Instance.IsAvailable(type))
            {
                try
                {
                    // Kit kinds need the kit base type to be loadable; when it is not, every kind
                    // takes the plain path below.
                    if (m_sdkType != null && type.IsSubclassOf(m_sdkType))
                    {
                        // Kit kinds are refused outright without the standard license, even when
                        // their own feature is available.
                        if (!s_isStandardLicense)
                        {
                            return null;
                        }

                        try
                        {
                            // built keeps the raw kit object while the caller gets the adapter
                            // wrapping it; if the adapter type is missing, built is set but null
                            // is returned.
                            object obj = built = Activator.CreateInstance(type);
                            if (m_adapterType != null && obj != null)
                            {
                                // The adapter constructor is non-public, hence the explicit
                                // binding flags; the kit object is its only argument.
                                mapObject = Activator.CreateInstance(m_adapterType, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance, null, new[] { obj }, null, null) as IMapObject;
                            }
                        }
                        catch
                        {
                            // Log Crashers so they don't affect APIs
                            s_crashers.Add(typeGuid);
                        }
                    }
                    else
                    {
                        // A type that does not implement IMapObject yields null here without an
                        // exception.
                        built = mapObject = Activator.CreateInstance(type) as IMapObject;
                    }
                }
                catch (Exception e)
                {
                    ApplicationDiagnostic.Trace(e.Message, e);
                }
            }
            return mapObject;
        }

        /// <summary>
        /// Gets the type that built the instance of a map object.
        /// </summary>
        /// <param name="typeGuid">Type Guid to create.</param>
        /// <returns>The type that build the map object.</returns>
        public static Type GetMapObjectType(Guid typeGuid)
        {
            Type type = null;
            // Ids already known to be missing skip both the lock and the assembly scan.
            if (!s_unknowns.Contains(typeGuid))
            {
                lock (s_types)
                {
                    // Only an id not yet registered triggers a full scan of the loaded assemblies.
                    if (!s_types.TryGetValue(typeGuid, out type))
                    {
                        type = FindMapObjectType(typeGuid);
                    }
                }
            }
            return type;
        }

        private static void DiscoverTypes(Assembly assembly)
        {
            try
            {
                lock (s_types)
                {
                    //Get all concrete classes
                    foreach (Type type in assembly.GetExportedTypes())
                    {
                        if (!type.IsAbstract)
                        {
                            //Look for one or more special factory attributes...
                            foreach (Type attType in s_attributes)
                            {
                                object[] customAttributes = type.GetCustomAttributes(attType, false);
                                if (customAttributes.Length <= 0)
                                {
                                    continue;
                                }

                                foreach (object customAttribute in customAttributes)
                                {
                                    MapObjectAttribute attribute = customAttribute as MapObjectAttribute;
                                    if (attribute != null)
                                    {
                                        // The first type registered for an id wins; later classes
                                        // carrying the same id are ignored, so discovery order
                                        // decides between duplicates.
                                        if (!s_types.ContainsKey(attribute.Type))
                                        {
                                            s_types.Add(attribute.Type, type);
                                            // Kinds marked Unsupported still resolve by id but
                                            // never appear in entity-type lookups or in
                                            // GetSupportedEntityTypes.
                                            if (attribute.EntityType != EntityType.Unsupported)
                                            {
                                                s_mapObjectAttributes.Add(attribute);
                                            }
                                        }
                                        continue;
                                    }

                                    try
                                    {
                                        // Kit attributes are a different type from
                                        // MapObjectAttribute, so their Type property is read
                                        // late-bound; any attribute without a Guid Type property
                                        // throws here and is skipped by the empty catch.
                                        Guid guid = (Guid) ((dynamic) customAttribute).Type;

                                        if (guid != Guid.Empty && !s_types.ContainsKey(guid))
                                        {
                                            s_types.Add(guid, type);
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure part-way leaves types found so far registered; the rest of the
                // assembly is not retried.
                ApplicationDiagnostic.Trace("Error occurred while discovering types in MapObjectFactory", ex);
            }
        }

        private static void EnsureRetrieveTypes()
        {
            if (m_sdkType == null)
            {
                m_sdkType = Type.GetType("Lantedor.Sdk.Entities.Maps.MapObject,Lantedor.Sdk");
                // The conversion method is looked up only when the kit type loaded; it stays null
                // otherwise.
                m_miToInternal = m_sdkType?.GetMethod("ToInternal", BindingFlags.Instance | BindingFlags.NonPublic);
            }

            if (m_adapterType == null)
            {
                m_adapterType = Type.GetType("Lantedor.Sdk.Workspace.Maps.MapObjectAdapter,Lantedor.Sdk.Workspace");
            }
        }

        private static Type FindMapObjectType(Guid typeGuid)
        {
            Type type;
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();

            lock (s_types)
            {
                var sw = new Stopwatch();
                sw.Start();

                foreach (Assembly assembly in assemblies)
                {
                    // Each assembly is recorded before it is filtered, so skipped and
                    // already-scanned assemblies are both passed over on later scans; only
                    // assemblies loaded since the last scan are examined.
                    if (!s_assemblies.Contains(assembly))
                    {
                        s_assemblies.Add(assembly);

                        // Generated serialization assemblies are skipped by name before the token
                        // check.
                        if (assembly.FullName.StartsWith("Microsoft.GeneratedCode"))
                        {
                            continue;
                        }

                        string assemblyName = GetAssemblyPublickKeyToken(assembly);

                        // A null token from an unsigned assembly never matches these strings, so
                        // unsigned assemblies are always scanned.
                        if (assemblyName == "b77a5c561934e089" || // Microsoft.NET.xxxx.dll
                            assemblyName == "31bf3856ad364e35" || // Microsoft.Internal.VisualStudio.xxxx.dll
                            assembly.IsDynamic)                   // Don't try to call GetExportedTypes on dynamic assembly (it crashes if the assembly is corrupted)
                        {
                            continue;
                        }

                        DiscoverTypes(assembly);
                    }
                }

                sw.Stop();

                if (!s_types.TryGetValue(typeGuid, out type))
                {
                    // A miss is remembered so that later lookups of the same id return null at
                    // once instead of scanning every loaded assembly again.
                    s_unknowns.Add(typeGuid);
                }
            }
            return type;
        }

        /// <summary>
        /// Gets the assembly token.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <returns>The assembly public key token</returns>
        public static string GetAssemblyPublickKeyToken(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            byte[] tokenB = assembly.GetName().GetPublicKeyToken();
            // Unsigned assemblies have no token; null is returned rather than an empty string.
            if (tokenB == null || tokenB.Length == 0)
            {
                return null;
            }

            // Each byte becomes two lowercase hex digits, so an 8-byte token gives a 16-character
            // string comparable to the literals above.
            return tokenB.Select(x => x.ToString("x2")).Aggregate((x, y) => x + y);
        }
    }
}
