using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers.Attributes;
using TelroTo.Common.Xml.Serializers.Exceptions;

namespace TelroTo.Common.Xml.Serializers
{
    /// <inheritdoc />
    public class VersionedXmlSerializer : IVersionedXmlSerializer
    {
        /// <summary>
        /// Default document version if not specified in file
        /// </summary>
        private const int DefaultDocumentVersion = 1;

        /// <summary>
        /// Logger interface
        /// </summary>
        private readonly ILoggerHelper _logger;

        /// <summary>
        /// Serialization Manager interface
        /// </summary>
        private readonly ISerializationManager _serializer;

        /// <summary>
        /// Mapping helper interface
        /// </summary>
        private readonly IMappingHelper _mappingHelper;

        /// <summary>
        /// Constructor for the <see cref="VersionedXmlSerializer"/> class
        /// </summary>
        /// <param name="logHelperFactory">Log helper factory</param>
        /// <param name="serializer">Serialization manager</param>
        /// <param name="mappingHelper">Mapping helper</param>
        public VersionedXmlSerializer(ILogHelperFactory logHelperFactory, ISerializationManager serializer, IMappingHelper mappingHelper)
        {
            _logger = logHelperFactory.CreateLoggerHelper($"{nameof(VersionedXmlSerializer)} - {Guid.NewGuid()}");
            _serializer = serializer;
            _mappingHelper = mappingHelper;
        }

        /// <inheritdoc />
        public TSerialization Deserialize<TSerialization>(string fileName)
        {
            // Only types marked with VersionedSerializableAttribute, directly or through a base
            // class, can be read.
            if(GetVersionedSerializableAttribute(typeof(TSerialization)) == null)
            {
                throw new InvalidOperationException();
            }

            //Load XML file
            var xDocument = GetXDocument<TSerialization>(fileName);
            // An unreadable or missing file has been logged already and is returned as default,
            // not thrown.
            if(xDocument?.Root == null)
            {
                return default(TSerialization);
            }

            //Get all serialization types for the object to serialize
            var serializationTypes = GetSerializationTypes<TSerialization>().ToList();

            //There are no specified types so nothing to do.
            if(!serializationTypes.Any())
            {
                return default(TSerialization);
            }

            //Get the current serialization type.
            var currentVersion = GetSerializationVersionOrDefault(xDocument);

            //Find the matching type.
            var currentTypeMatch = serializationTypes.FirstOrDefault(x => x.Version == currentVersion);
            // The file's version must match a registered type exactly; versions are never rounded
            // to the nearest one.
            if(currentTypeMatch == null)
            {
                throw new MissingSerializationTypeException($"Missing serilization type for type {typeof(TSerialization)} version {currentVersion}"); 
            }

            //Get deserialized object for the current version
            var deserializedObject = GetDeserializedObject<TSerialization>(currentTypeMatch.Type, xDocument);

            //return the mapped object
            return GetChainedMappedTargetObject<TSerialization>(serializationTypes, deserializedObject, currentVersion);
        }

        /// <inheritdoc />
        public void Serialize<TSerialization>(TSerialization objectToSerialize, string filename)
        {
            if (GetVersionedSerializableAttribute(typeof(TSerialization)) == null)
            {
                throw new InvalidOperationException();
            }

            try
            {
                // The type's own attribute is read without inheritance, so a subclass that only
                // inherits the attribute is written without a version.
                var version = GetVersionOrDefault(typeof(TSerialization));
                if (version.HasValue)
                {
                    _serializer.SerializeToXml(objectToSerialize, filename, version.Value);
                }
                else
                {
                    _serializer.SerializeToXml(objectToSerialize, filename);
                }
            }
            catch (Exception e)
            {
                _logger.TraceError(e, $"Failed to serialize type {typeof(TSerialization)}");
                // The original exception is only logged; callers receive a SerializationException
                // with no inner exception.
                throw new Xml.Serializers.Exceptions.SerializationException();
            }
        }

        /// <summary>
        /// Load the XDocument from the file to be deserialized.
        /// </summary>
        /// <typeparam name="TSerialization">The type being deserialized</typeparam>
        /// <param name="fileName">The fileName of the serialized file to load</param>
        /// <returns>The loaded XDocument.</returns>
        private XDocument GetXDocument<TSerialization>(string fileName)
        {
            try
            {
                //Load XML
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null, IgnoreWhitespace = true };
                using (var reader = XmlReader.Create(fileName, settings))
                {
                    return XDocument.Load(reader);
                }
            }
            catch (Exception e)
            {
                _logger.TraceError(e, $"Unable to load XML file for type {typeof(TSerialization)}");
                return null;
            }
        }

        /// <summary>
        /// Gets the serialization version or default by attempting to read the value from the 
        /// XDocument file. 
        /// </summary>
        /// <param name="xDocument">The xDocument with the content to be deserialized</param>
        /// <returns>The version of the file or defaults</returns>
        private int GetSerializationVersionOrDefault(XDocument xDocument)
        {
            var versionAttriubte = xDocument?.Root?.Attributes(Constants.VersionAttributeName).FirstOrDefault();

            // Files written before versioning had no attribute and are treated as version 1.
            if(versionAttriubte == null)
            {
                //There is no version attribute in the serialized file so return the default.
                return DefaultDocumentVersion;
            }

            // A non-numeric version such as "2a" also falls back to version 1 rather than failing.
            if(!int.TryParse(versionAttriubte.Value, out var version))
            {
                return DefaultDocumentVersion;
            }
            return version;
        }

        /// <summary>
        /// Gets all marked serialization types for the specified type. 
        /// </summary>
        /// <typeparam name="TSerialization">The type being deserialized</typeparam>
        /// <returns>all of the found serializable attributes</returns>
        /// <exception cref="InvalidOperationException">An exception of type InvalidOperationException</exception>
        private IEnumerable<SerializationType> GetSerializationTypes<TSerialization>()
        {
            try
            {
                //Get attribute used for our versioned serializer.
                var usedAttribute = GetVersionedSerializableAttribute(typeof(TSerialization));
                if (usedAttribute == null)
                {
                    throw new InvalidOperationException();
                }

                //Get all assemblies
                var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(x => !string.IsNullOrWhiteSpace(x?.FullName) && x.FullName.ToUpper().Contains("TelroTo".ToUpper()));

                //Get all types that contain the specified attribute from our target assemblies
                var searchedTypes = new List<Type>();
                foreach (var assembly in assemblies)
                {
                    try
                    {
                        // Matches the exact runtime attribute class, so types marked with a
                        // subclass of the attribute belong to a different chain.
                        searchedTypes.AddRange(assembly.GetTypes().Where(type => type.GetCustomAttributes(usedAttribute.GetType(), false).Any())
                        );
                    }
                    catch
                    {
                        //Do nothing on exception
                    }
                }

                //Build a SerializationType list for all serializable types with their corresponding versions
                var serializationTypes = new List<SerializationType>();
                foreach (var type in searchedTypes)
                {
                    var version = GetVersionOrDefault(type);
                    // Types whose Version cannot be read are left out of the chain.
                    if (version.HasValue)
                    {
                        serializationTypes.Add(new SerializationType
                        {
                            Type = type,
                            Version = version.Value
                        });
                    }
                }

                return serializationTypes;
            }
            catch (Exception e)
            {
                _logger.TraceError(e, $"Unable to get Serilization Types for type {typeof(TSerialization)}");
                throw new LoadSerializationTypesException();
            }
        }

        /// <summary>
        /// Get the deserialized Xml into an object of the specified type
        /// </summary>
        /// <typeparam name="TSerialization"> The type being deserialized </typeparam>
        /// <param name="type"> The specified serilization type which will be used to set expected XML file to match</param>
        /// <param name="xDocument">The deserialized xml doc. This is used to populate the object from.</param>
        /// <returns>The deserialized object.</returns>
        private object GetDeserializedObject<TSerialization>(Type type, XDocument xDocument)
        {
            if (xDocument?.Root == null)
            {
                // Returns null as object for reference types; for a value type it is boxed.
                return default(TSerialization);
            }

            try
            {
                XmlSerializer serializer = new XmlSerializer(type);

                using (var reader = xDocument.Root.CreateReader())
                {
                    return serializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                _logger.TraceError(e, $"Failed to deserialize XML {typeof(TSerialization)}");
                return default(TSerialization);
            }

        }

        /// <summary>
        /// Get the serialized version for the specified type
        /// </summary>
        /// <param name="typeWithUsedAttribute">The type which contains the versioning </param>
        /// <returns>The Serialized version or default</returns>
        private int? GetVersionOrDefault(Type typeWithUsedAttribute)
        {
            try
            {
                var attr = GetVersionedSerializableAttribute(typeWithUsedAttribute, false);
                // Version is read by reflection so a subclass that hides the property supplies its
                // own value.
                var versionValue = attr?.GetType().GetProperty("Version")?.GetValue(attr);
                return versionValue as int?;
            }
            catch(Exception e)
            {
                _logger.TraceError(e, $"Failed to get serialization version for type {typeWithUsedAttribute}");
                return default(int?);
            }
        }

        /// <summary>
        /// Get Chain Mapped Object. This function will step the deserialized object from the current version 
        /// to the latest version making the relevant conversions.
        /// </summary>
        /// <typeparam name="TSerialization">The expected object serialization type</typeparam>
        /// <param name="types">The object types available to be serialized</param>
        /// <param name="deserializedObject">The current deserialized object to be transitioned to the next version</param>
        /// <param name="currentVersion">The current version of the deserialized object</param>
        /// <returns>The mapped object of the type specified with properties mapped to the latest version.</returns>
        private TSerialization GetChainedMappedTargetObject<TSerialization>(IEnumerable<SerializationType> types, object deserializedObject, int currentVersion)
        {
            try
            {
                //Map up to latest configuration
                foreach (var type in types.Where(x => x.Version > currentVersion).OrderBy(x => x.Version))
                {
                    // Each step maps from the object's actual type, so every mapping starts from
                    // the result of the previous one.
                    deserializedObject = _mappingHelper.Map(deserializedObject, deserializedObject.GetType(), type.Type);
                }
                // Throws an invalid cast if the highest-version type is not TSerialization or a
                // subtype, for example when a newer version exists beyond the requested type.
                return (TSerialization)deserializedObject;
            }
            catch (Exception e)
            {
                _logger.TraceError(e, $"Failed to chain map type {typeof(TSerialization)}");
                throw new ChainedMappingException();
            }
        }

        /// <summary>
        /// Private Serialization Type class containing type information for the given 
        /// serialized type along with the corresponding version.
        /// </summary>
        private class SerializationType
        {
            /// <summary>
            /// Two types declaring the same version are both kept; the reader uses the first found
            /// and the chain maps through both.
            /// </summary>
            public Type Type { get; set; }
            public int Version { get; set; }
        }

        /// <summary>
        /// Private method to get the versioned serializable attribute. 
        /// </summary>
        /// <param name="type">The type being serialized</param>
        /// <param name="useInheritage">Use inheritage</param>
        /// <returns>The serializable attribute if found or null.</returns>
        private VersionedSerializableAttribute GetVersionedSerializableAttribute(Type type, bool useInheritage = true)
        {
            // Only the first attribute is used if several are present.
            return type.GetCustomAttributes(typeof(VersionedSerializableAttribute), useInheritage).FirstOrDefault() as VersionedSerializableAttribute;
        }
    }
}
