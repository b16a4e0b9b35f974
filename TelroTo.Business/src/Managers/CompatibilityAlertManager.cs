using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Force.DeepCloner;
using TelroTo.Business.Model.Alerts;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using CompatibilityAlertList = TelroTo.Business.Model.Serialization.CompatibilityAlertList.V1.CompatibilityAlertList;

namespace TelroTo.Business.Managers
{
    /// <summary>
    /// The compatibility alerts the online service last gave, kept in CompatibilityAlertList.xml in
    /// the given folder. Callers get copies; replacing the list saves it and raises
    /// <see cref="CompatibilityAlertsChanged"/>.
    /// </summary>
    public class CompatibilityAlertManager : ICompatibilityAlertManager
    {
        private readonly ILoggerHelper _logger;
        private readonly IMappingHelper _mappingHelper;
        private readonly IVersionedXmlSerializer _serializer;
        private readonly string _filePath;
        private readonly object _lock = new object();
        private List<CompatibilityAlert> _alerts = new List<CompatibilityAlert>();

        public event EventHandler CompatibilityAlertsChanged;

        public CompatibilityAlertManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string folderPath)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(CompatibilityAlertManager));
            _mappingHelper = mappingHelper;
            _serializer = serializationManager;
            _filePath = Path.Combine(folderPath, $"{nameof(CompatibilityAlertList)}.xml");
        }

        public void Load()
        {
            try
            {
                if (!File.Exists(_filePath)) return;
                var list = _serializer.Deserialize<CompatibilityAlertList>(_filePath);
                var alerts = list == null ? new List<CompatibilityAlert>() : _mappingHelper.Map<CompatibilityAlertList, IEnumerable<CompatibilityAlert>>(list).ToList();
                lock (_lock) _alerts = alerts;
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, "An error occurred while loading compatibility alerts");
            }
        }

        public IEnumerable<CompatibilityAlert> GetMultiple(Func<CompatibilityAlert, bool> selector = null)
        {
            lock (_lock)
                return _alerts.Where(selector ?? (_ => true)).Select(a => a.DeepClone()).ToList();
        }

        public void ReplaceAll(IEnumerable<CompatibilityAlert> messages)
        {
            if (messages == null) throw new ArgumentNullException(nameof(messages));
            var copy = messages.Select(a => a.DeepClone()).ToList();
            lock (_lock)
            {
                _alerts = copy;
                Save();
            }
            CompatibilityAlertsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Save()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
                _serializer.Serialize(_mappingHelper.Map<IEnumerable<CompatibilityAlert>, CompatibilityAlertList>(_alerts), _filePath);
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, "An error occurred while saving compatibility alerts");
            }
        }

        public void Dispose()
        {
            lock (_lock) Save();
        }
    }
}
