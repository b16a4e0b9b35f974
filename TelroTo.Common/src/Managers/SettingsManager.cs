/*
 * Base class for loading one settings file and handing out copies of it. Load reads the XML file
 * that the subclass names in the configured folder through the versioned serializer, maps the
 * serialized form to the settings type, and keeps the result. GetSettings returns a deep clone of
 * whatever was last loaded, or of a default TSettings if Load never succeeded.
 */
using System;
using System.IO;
using Force.DeepCloner;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;

namespace TelroTo.Common.Managers
{
    public abstract class SettingsManager<TSettings, TSerialization> : ISettingsManager<TSettings, TSerialization>
        where TSettings : class, new()
    {
        // Fields
        private readonly IVersionedXmlSerializer _serializationManager;
        private readonly string _folderPath;
        private TSettings _settings;

        protected abstract string SettingsFileName { get; }

        protected ILoggerHelper _logger { get; }

        protected IMappingHelper _mappingHelper { get; }

        protected SettingsManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string folderPath)
        {
            if (string.IsNullOrWhiteSpace(folderPath))
            {
                // Whitespace-only paths are also rejected as null.
                throw new ArgumentNullException("folderPath");
            }

            _folderPath = folderPath;

            _logger = logHelperFactory.CreateLoggerHelper("SettingsManager");
            _mappingHelper = mappingHelper;
            _serializationManager = serializationManager;
            // Starts from defaults, so GetSettings works before Load or without it.
            _settings = new TSettings();
        }

        // Methods
        public void Load()
        {
            try
            {
                // A missing file is not an error; the current settings stay in place.
                if (File.Exists(GetFilePath()))
                {
                    var deserialization = _serializationManager.Deserialize<TSerialization>(GetFilePath());
                    // An unreadable file deserializes to null (the serializer logs it); the
                    // current settings are kept then too.
                    if (deserialization != null)
                        _settings = _mappingHelper.Map<TSerialization, TSettings>(deserialization);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and never thrown, so a bad file leaves the previous settings
                // in place.
                _logger.TraceError(ex, $"Failed to load type {typeof(TSerialization)}");
            }
        }

        public TSettings GetSettings()
        {
            // Callers get a deep copy, so changing it never alters the cached settings.
            return this._settings.DeepClone();

        }

        private string GetFilePath()
        {
            // SettingsFileName is read here rather than in the constructor, once the subclass is
            // fully built.
            return Path.Combine(this._folderPath, this.SettingsFileName);
        }
    }
}
