/*
 * Loads and saves master parameters as XML in two on-disk layouts, told apart by an optional
 * SerializerVersion element under the root. Deserialize first reads the version with XDocument,
 * then loads the file again through the XML manager and builds the V1 or V2 serializable object
 * before mapping it to the business model. A V1 file whose IsMaster flag is set is passed to the
 * slave backup manager's Backup before mapping, and Load is called on that manager after either
 * version is read. Any failure while reading is logged and replaced by defaults built from an
 * empty V2 object. A failure while writing is logged and rethrown, and output is always written
 * with the V2 type.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using TelroTo.Business.Model.Serialization.MasterGusParameters.V2;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Model.Helpers
{
    /// <see cref="IMasterGusParametersSerializer"/>
    public class MasterGusParametersSerializer : IMasterGusParametersSerializer
    {
        private readonly IMappingHelper _mappingHelper;

        private readonly IXmlManager _xmlManager;

        private readonly ISerializationManager _serializer;

        /// <summary>
        /// Backup is called only for V1 files marked as master, and Load is called after every read
        /// whose version is known.
        /// </summary>
        private readonly ISlaveBackupManager _slaveBackupManager;

        private readonly ILoggerHelper _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="MasterGusParametersSerializer"/> class.
        /// </summary>
        /// <param name="mappingHelper">The mapping helper</param>
        /// <param name="serializer">The serializer</param>
        /// <param name="xmlManager">The XML manager</param>
        /// <param name="slaveBackupManager">The slave backup manager</param>
        /// <param name="logHelperFactory">The log helper factory</param>
        public MasterGusParametersSerializer(IMappingHelper mappingHelper, ISerializationManager serializer, IXmlManager xmlManager, ISlaveBackupManager slaveBackupManager, ILogHelperFactory logHelperFactory)
        {
            _mappingHelper = mappingHelper;
            _serializer = serializer;
            _xmlManager = xmlManager;
            _slaveBackupManager = slaveBackupManager;
            _logger = logHelperFactory.CreateLoggerHelper(nameof(MasterGusParametersSerializer));
        }

        /// <see cref="IMasterGusParametersSerializer.Deserialize"/>
        public MasterGusParameters Deserialize(string filePath)
        {
            try
            {
                var serializerVersion = GetSerializerVersion(filePath);
                return GetMasterGusParameters(serializerVersion, filePath);
            }
            catch (Exception e)
            {
                // Every error ends here, including a wrong root, an unparsable or unknown version,
                // or a load failure, so callers always get an object back and cannot tell defaults
                // from file data.
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_DESERIALIZE_MASTER_GUS_PARAMETERS);
                return GetDefaultMasterGusParameters();
            }
        }

        /// <see cref="IMasterGusParametersSerializer.GetDefaultMasterGusParameters"/>
        public MasterGusParameters GetDefaultMasterGusParameters()
        {
            // Defaults are whatever the V2 serializable constructor produces when it is given a
            // null document, mapped to the business model.
            return _mappingHelper.Map<Serialization.MasterGusParameters.V2.MasterGusParameters, MasterGusParameters>(new Serialization.MasterGusParameters.V2.MasterGusParameters(null));
        }

        /// <see cref="IMasterGusParametersSerializer.Serialize"/>
        public void Serialize(MasterGusParameters parameters, string filePath)
        {
            try
            {
                // Always written in the V2 layout, so saving parameters that were read from a V1
                // file produces the V2 shape.
                var serializable = _mappingHelper.Map<MasterGusParameters, Serialization.MasterGusParameters.V2.MasterGusParameters>(parameters);
                _serializer.SerializeToXml(serializable, filePath);
            }
            catch (Exception e)
            {
                // Unlike Deserialize, a failure here is not hidden: it is logged as a warning and
                // rethrown to the caller.
                _logger.TraceWarning(e, "An error occured while serializing MasterGusParameters");
                throw;
            }
        }

        private int GetSerializerVersion(string filePath)
        {
            try
            {
                // The root element must be named MasterGusParameters; any other root throws
                // SerializationException, which is logged here and again by Deserialize.
                var masterGusParameters = XDocument.Load(filePath).Elements("MasterGusParameters").FirstOrDefault();
                if (masterGusParameters == null)
                {
                    throw new SerializationException();
                }

                var serializerVersion = masterGusParameters.Elements("SerializerVersion").FirstOrDefault();
                // A missing element means version 1; for example, a SerializerVersion of "2" gives
                // 2, while non-numeric text makes int.Parse throw FormatException.
                return serializerVersion is null ? 1 : int.Parse(serializerVersion.Value);
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_DESERIALIZE_MASTER_GUS_PARAMETERS_SERIALIZER_VERSION);
                // Rethrown so that Deserialize catches it and falls back to defaults.
                throw;
            }
        }

        private MasterGusParameters GetMasterGusParameters(int serializerVersion, string filePath)
        {
            // The file is read a second time, this time through the XML manager, because version
            // detection above used XDocument.Load directly.
            var xDocument = _xmlManager.Load(filePath);
            MasterGusParameters masterGusParameters = null;

            switch (serializerVersion)
            {
                case 1:
                    var serializableV1 = new Serialization.MasterGusParameters.V1.MasterGusParameters(xDocument);

                    // Slave parameters do not contains S/MIME Password fields. These fields have been introduced
                    // in Master GUS parameters file version 2, with Lantedor Update Service version 2.1.0.
                    // Therefore, we need to backup those fields before they are overwritten.
                    if (serializableV1.IsMaster)
                    {
                        _slaveBackupManager.Backup(serializableV1);
                    }

                    // Mapping happens after the backup step, so the backup is taken from the V1
                    // values as read from the file.
                    masterGusParameters = _mappingHelper.Map<Serialization.MasterGusParameters.V1.MasterGusParameters, MasterGusParameters>(serializableV1);
                    break;
                case 2:
                    var serializableV2 = new Serialization.MasterGusParameters.V2.MasterGusParameters(xDocument);
                    masterGusParameters = _mappingHelper.Map<Serialization.MasterGusParameters.V2.MasterGusParameters, MasterGusParameters>(serializableV2);
                    break;
                default:
                    // A version such as 3 ends up here; the backup manager's Load is skipped and
                    // Deserialize returns defaults.
                    throw new ArgumentException(CommonResources.STE_LOG_INVALID_MASTER_GUS_PARAMETERS_SERIALIZER_VERSION, nameof(serializerVersion));
            }

            // Load S/MIME Certificate info with data from storage, if any.
            _slaveBackupManager.Load();

            // Null is never returned here, because each known version assigns the result and any
            // other version throws.
            return masterGusParameters;
        }
    }
}
