/*
 * Turns content objects into XML strings for drag and drop and back again, through surrogate
 * classes that carry an XmlType name. A table maps each XmlType name to a pair of content type and
 * surrogate type. Serialize asks the content for its surrogate and writes it with a cached
 * XmlSerializer; Deserialize reads the root element name, looks up the pair, rebuilds the
 * surrogate and passes it to a new content instance. The table and the serializer cache are filled
 * by scanning assemblies for SerializationDragDropServiceSurrogateAttribute on a thread-pool
 * thread when the workspace initializes, and again when modules load. One lock guards all the
 * tables.
 */
using Lantedor.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

using Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop;
using Lantedor.Threading;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Tiles.Contents
{
    public sealed class SerializationDragDropService : ISerializationDragDropService, IDisposable
    {
        #region Fields

        /// <summary>
        /// Assemblies already scanned; RegisterAssemblies skips them and UnregisterAssemblies
        /// removes them.
        /// </summary>
        private readonly IList<Assembly> m_assembliesRegistered = new List<Assembly>();
        /// <summary>
        /// Keyed by the surrogate's XmlType name; the first registration of a name wins, and later
        /// types with the same name are ignored.
        /// </summary>
        private readonly Dictionary<string, ContractTypeLink> m_serializableContentTypeTable = new Dictionary<string, ContractTypeLink>();
        /// <summary>
        /// One compiled serializer per surrogate type, filled in bulk by RegisterAssemblies or one
        /// at a time by GetXmlSerializer.
        /// </summary>
        private readonly Dictionary<Type, XmlSerializer> m_typeSerializerTable = new Dictionary<Type, XmlSerializer>();
        /// <summary>
        /// The workspace handlers hold this lock for a whole scan, and RegisterType, called from
        /// inside that scan through DiscoverTypes, takes it again; C# locks are reentrant on the
        /// same thread, so this does not block.
        /// </summary>
        private readonly object m_lock = new object();
        /// <summary>
        /// Set by Initialize and handed to every content rebuilt in Deserialize.
        /// </summary>
        private Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace m_workspace;

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// The event handlers are detached first, then the tables are cleared; ClearPendingTasks
        /// drops only DispatcherThreadPool tasks owned by this service, such as those queued by
        /// ValidateRegisterType.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeWorkspace();
            lock (m_lock)
            {
                m_serializableContentTypeTable.Clear();
                m_typeSerializerTable.Clear();
                m_assembliesRegistered.Clear();
            }
            DispatcherThreadPool.Default.ClearPendingTasks(this);
        }

        public object Deserialize(string xml)
        {
            // Null or empty input throws; every later failure returns null instead.
            if (string.IsNullOrEmpty(xml))
            {
                throw new ArgumentException("xml");
            }

            try
            {
                using (var stringReader = new StringReader(xml))
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    // Skips the declaration and whitespace to the root element, whose name is the
                    // XmlType name used as the table key, for example TilePlugin for MapContent's
                    // drag data.
                    xmlReader.MoveToContent();

                    ContractTypeLink contractTypeLink;
                    bool found;
                    lock (m_lock)
                    {
                        found = m_serializableContentTypeTable.TryGetValue(xmlReader.Name, out contractTypeLink);
                    }

                    if (found)
                    {
                        var serializer = GetXmlSerializer(contractTypeLink.SurrogateType);

                        if (serializer != null)
                        {
                            var surrogate = serializer.Deserialize(xmlReader);
                            // The true argument allows a non-public parameterless constructor,
                            // such as MapContent's protected one; a type that does not implement
                            // the surrogate interface yields null.
                            if (Activator.CreateInstance(contractTypeLink.ContentType, true) is ISerializationDragDropServiceSurrogate content)
                            {
                                content.DeserializeDragDropSurrogate(m_workspace, surrogate);
                                return content;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Malformed XML, a failing serializer or a throwing constructor all end here, with
                // the same null result as an unknown root name.
                return null;
            }

            return null;
        }

        /// <summary>
        /// Initializes the service with the given workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            // The parameter is a different IWorkspace type; a workspace that does not also
            // implement the Epsilon interface makes this cast throw InvalidCastException.
            m_workspace = (Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace)workspace;
            SubscribeWorkspace();
        }

        /// <summary>
        /// Registers a content type and its surrogate type.
        /// </summary>
        /// <param name="contentType">The content type.</param>
        /// <param name="surrogateType">The surrogate type.</param>
        public void RegisterType(Type contentType, Type surrogateType)
        {
            // Both types are required.
            if (contentType == null || surrogateType == null)
            {
                throw new ArgumentNullException();
            }

            // The name is read outside the lock; a surrogate without XmlType gives an empty name
            // and is skipped without error.
            var xmlTypeAttributeName = GetXmlTypeAttributeName(surrogateType);
            lock (m_lock)
            {
                if (!string.IsNullOrEmpty(xmlTypeAttributeName) && !m_serializableContentTypeTable.ContainsKey(xmlTypeAttributeName))
                {
                    m_serializableContentTypeTable.Add(xmlTypeAttributeName,
                                                          new ContractTypeLink(contentType, surrogateType));
                }
            }
        }

        /// <summary>
        /// Produces indented XML with no declaration; an object that is not a surrogate provider,
        /// returns a null surrogate, or fails to serialize yields an empty string instead of an
        /// exception.
        /// </summary>
        public string Serialize(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            try
            {
                if (obj is ISerializationDragDropServiceSurrogate datum)
                {
                    var surrogate = datum.SerializeDragDropSurrogate();
                    if (surrogate != null)
                    {
                        // Mapping the empty prefix to the empty namespace stops XmlSerializer from
                        // adding its default xsi and xsd namespace declarations to the root.
                        var namespaces = new XmlSerializerNamespaces();
                        namespaces.Add("", "");
                        var settings = new XmlWriterSettings
                        {
                            OmitXmlDeclaration = true,
                            Indent = true,
                        };

                        using (var stringWriter = new StringWriter())
                        using (var xmlWriter = XmlWriter.Create(stringWriter, settings))
                        {
                            var surrogateSerializer = GetXmlSerializer(surrogate.GetType());
                            if (surrogateSerializer != null)
                            {
                                surrogateSerializer.Serialize(xmlWriter, surrogate, namespaces);
                                return stringWriter.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Unregisters a content type.
        /// </summary>
        /// <param name="surrogateType">The surrogate type.</param>
        public void UnregisterType(Type surrogateType)
        {
            // Only the name entry is removed; any cached serializer for the type stays, and names
            // that are not registered are ignored.
            if (surrogateType == null)
            {
                throw new ArgumentNullException();
            }

            var xmlTypeAttributeName = GetXmlTypeAttributeName(surrogateType);
            lock (m_lock)
            {
                if (!string.IsNullOrEmpty(xmlTypeAttributeName) && m_serializableContentTypeTable.ContainsKey(xmlTypeAttributeName))
                {
                    m_serializableContentTypeTable.Remove(xmlTypeAttributeName);
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Iterates all assembly types and lookups for <see cref="SerializationDragDropServiceSurrogateAttribute"/>.
        /// It registers in this service all types annotated.
        /// </summary>
        /// <param name="asm">Assembly that contains the types.</param>
        /// <returns>A list of <see cref="Type"/>.</returns>
        private List<Type> DiscoverTypes(Assembly asm)
        {
            // This check sits outside the try below, so the NotSupportedException reaches the
            // caller rather than being swallowed.
            if (asm.GlobalAssemblyCache) // Does not work with 3rd party
            {
                throw new System.NotSupportedException("We do not support the non-Lantedor assemblies");
            }

            var types = new List<Type>();

            try
            {
                foreach (var type in asm.SafeGetTypes())
                {
                    // Each attribute's Type is the content type and the annotated class is the
                    // surrogate; a class carrying several attributes is added and registered once
                    // per attribute.
                    foreach (SerializationDragDropServiceSurrogateAttribute attr in type.GetCustomAttributes(typeof(SerializationDragDropServiceSurrogateAttribute), false))
                    {
                        types.Add(type);
                        RegisterType(attr.Type, type);
                    }
                }
            }
            catch (SystemException)
            {
                // Ignore system exceptions.
            }

            return types;
        }

        /// <summary>
        /// Only the first property marked XmlArray gets an override: every registered surrogate
        /// type becomes an allowed array item under its XmlType name. For example, with surrogates
        /// named TilePlugin and Camera registered, that property accepts item elements of both
        /// names. The table is read without taking the lock here, because every caller already
        /// holds it.
        /// </summary>
        private XmlAttributeOverrides GetXmlAttributeOverrides(Type surrogateType)
        {
            var overrides = new XmlAttributeOverrides();
            foreach (var propertyInfo in surrogateType.GetProperties())
            {
                if (propertyInfo.GetCustomAttributes(typeof(XmlArrayAttribute), true).Length > 0)
                {
                    var attrs = new XmlAttributes();
                    foreach (var providerTypeLink in m_serializableContentTypeTable.Values)
                    {
                        var type = providerTypeLink.SurrogateType;
                        var xmlTypeAttributeName = GetXmlTypeAttributeName(type);
                        attrs.XmlArrayItems.Add(new XmlArrayItemAttribute(xmlTypeAttributeName, type));
                    }

                    overrides.Add(propertyInfo.DeclaringType, propertyInfo.Name, attrs);
                    break;
                }
            }

            return overrides;
        }

        /// <summary>
        /// Any failure while importing the mapping gives null.
        /// </summary>
        private XmlTypeMapping GetXmlMapping(Type surrogateType)
        {
            try
            {
                var map = new XmlReflectionImporter(GetXmlAttributeOverrides(surrogateType));
                return map.ImportTypeMapping(surrogateType);
            }
            catch (Exception)
            {
                // Ignore
            }

            return null;
        }

        /// <summary>
        /// Builds serializers lazily: the first request for a surrogate type imports one mapping,
        /// compiles it and caches the result, and later requests hit the cache. If building throws,
        /// nothing is cached and null is returned, which both Serialize and Deserialize treat as
        /// unable to proceed.
        /// </summary>
        private XmlSerializer GetXmlSerializer(Type surrogateType)
        {
            lock (m_lock)
            {
                if (!m_typeSerializerTable.TryGetValue(surrogateType, out XmlSerializer xmlSerializer))
                {
                    try
                    {
                        var xmlMappings = new List<XmlMapping>() { GetXmlMapping(surrogateType) };
                        var serializers = XmlSerializer.FromMappings(xmlMappings.ToArray());
                        if (serializers.Length == 1)
                        {
                            xmlSerializer = serializers[0];
                        }

                        m_typeSerializerTable.Add(surrogateType, serializers[0]);
                    }
                    catch (Exception)
                    {
                        // Ignore
                    }
                }

                return xmlSerializer;
            }
        }

        /// <summary>
        /// Only XmlType attributes declared on the class itself count; the first one's TypeName is
        /// used. With none, the result is an empty string; an XmlType without a TypeName gives
        /// null.
        /// </summary>
        private string GetXmlTypeAttributeName(Type classType)
        {
            var xmlTypeName = string.Empty;

            foreach (var attr in classType.GetCustomAttributes(typeof(XmlTypeAttribute), false))
            {
                if (attr is XmlTypeAttribute xmlTypeAttribute)
                {
                    xmlTypeName = xmlTypeAttribute.TypeName;
                    break;
                }
            }

            return xmlTypeName;
        }

        /// <summary>
        /// Compiles all discovered surrogates with one FromMappings call, which returns serializers
        /// in mapping order, so result i belongs to types[i]. Example: found types A and B give
        /// mappings [mA, mB] and serializers [sA, sB], stored as A to sA and B to sB. Any exception
        /// stops the rest and is only written to the console, together with the elapsed time.
        /// </summary>
        private void RegisterAssemblies(params Assembly[] assemblies)
        {
            var sw = new Stopwatch();
            try
            {
                sw.Start();
                var types = new List<Type>();
                var mappings = new List<XmlMapping>();
                foreach (var asm in assemblies)
                {
                    // An assembly is marked registered as soon as its types have been discovered,
                    // before its serializers are compiled.
                    if (!m_assembliesRegistered.Contains(asm))
                    {
                        var assemblyTypes = DiscoverTypes(asm);
                        foreach (var assemblyType in assemblyTypes)
                        {
                            types.Add(assemblyType);
                            mappings.Add(GetXmlMapping(assemblyType));
                        }
                        m_assembliesRegistered.Add(asm);
                    }
                }
                var serializers = XmlSerializer.FromMappings(mappings.ToArray());
                int index = 0;

                foreach (var t in types)
                {
                    m_typeSerializerTable[t] = serializers[index];
                    index++;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error while registering assemblies: {0}", ex);
            }
            finally
            {
                Console.WriteLine("Registering assemblies took {0} ms", sw.ElapsedMilliseconds);
            }
        }

        /// <summary>
        /// Does nothing if Initialize was given a null workspace.
        /// </summary>
        private void SubscribeWorkspace()
        {
            if (m_workspace != null)
            {
                m_workspace.Initialized += OnWorkspaceInitialized;
                m_workspace.Modules.Loaded += OnWorkspaceModulesLoaded;
            }
        }

        /// <summary>
        /// Drops the cached serializers of every annotated type in each assembly and forgets the
        /// assembly. The name table keeps its entries, and the discovery pass re-registers names
        /// that already exist, which leaves them unchanged.
        /// </summary>
        private void UnregisterAssemblies(params Assembly[] assemblies)
        {
            foreach (var asm in assemblies)
            {
                var types = DiscoverTypes(asm);
                foreach (var t in types)
                {
                    if (m_typeSerializerTable.ContainsKey(t))
                    {
                        m_typeSerializerTable.Remove(t);
                    }
                }

                m_assembliesRegistered.Remove(asm);
            }
        }

        private void UnsubscribeWorkspace()
        {
            if (m_workspace != null)
            {
                m_workspace.Initialized -= OnWorkspaceInitialized;
                m_workspace.Modules.Loaded -= OnWorkspaceModulesLoaded;
            }
        }

        #endregion Private Methods

        #region Private Classes

        /// <summary>
        /// Pairs a content type with its surrogate type; Guard rejects null for either.
        /// </summary>
        private sealed class ContractTypeLink
        {
            #region Public Constructors

            public ContractTypeLink(Type contentType, Type surrogateType)
            {
                Guard.ArgumentNotNull(contentType, "contentType");
                Guard.ArgumentNotNull(surrogateType, "surrogateType");

                ContentType = contentType;
                SurrogateType = surrogateType;
            }

            #endregion Public Constructors

            #region Public Properties

            public Type ContentType { get; private set; }

            public Type SurrogateType { get; private set; }

            #endregion Public Properties
        }

        #endregion Private Classes

        #region Events Handlers

        /// <summary>
        /// Scans the executing assembly plus each module's assembly off the calling thread; holding
        /// the lock for the whole scan makes Serialize and Deserialize wait instead of seeing a
        /// half-built cache.
        /// </summary>
        private void OnWorkspaceInitialized(object sender, InitializedEventArgs e)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                lock (m_lock)
                {
                    var assemblies = new List<Assembly>() { Assembly.GetExecutingAssembly() };
                    foreach (var module in m_workspace.Modules)
                    {
                        assemblies.Add(module.GetType().Assembly);
                    }
                    RegisterAssemblies(assemblies.ToArray());
                }
            });
        }

        /// <summary>
        /// Clears all scanned assemblies and their serializers, then rescans the executing assembly
        /// and the current modules, so every serializer is compiled again against the current name
        /// table.
        /// </summary>
        private void OnWorkspaceModulesLoaded(object sender, EventArgs e)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                lock (m_lock)
                {
                    UnregisterAssemblies(m_assembliesRegistered.ToArray());

                    var assemblies = new List<Assembly>() { Assembly.GetExecutingAssembly() };
                    foreach (var module in m_workspace.Modules)
                    {
                        assemblies.Add(module.GetType().Assembly);
                    }
                    RegisterAssemblies(assemblies.ToArray());
                }
            });
        }

        #endregion Events Handlers

        #region Debug Only Methods

        /// <summary>
        /// Calls to this method are removed from builds without DEBUG. It queues a background task
        /// owned by this service, which Dispose clears if it is still pending. The task creates and
        /// disposes one content instance, so a content type without a usable parameterless
        /// constructor throws there.
        /// </summary>
        [Conditional("DEBUG")]
        private void ValidateRegisterType(Type contentType, Type surrogateType)
        {
            DispatcherThreadPool.Default.Enqueue(new Task(() =>
            {
                // Verify if we can instantiate the content type.  We don't need the instance, just the instantiation, we don't use the return value.
                object content = Activator.CreateInstance(contentType, true);
                if (content is IDisposable)
                {
                    ((IDisposable)content).Dispose();
                }

                surrogateType.GetCustomAttributes(typeof(XmlTypeAttribute), false);
            }), this, DispatcherThreadPool.Priority.Background);
        }

        #endregion Debug Only Methods
    }
}
