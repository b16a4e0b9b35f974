/*
 * Keeps a history of collection attempts for each product and source file as a file with one
 * serialized JSON entry per line. AddEntry appends an entry, and GetLastEntry reads back only the
 * final line. Both methods map between the journal model and its V1 serialization type. The date
 * format given on both sides must stay the same for timestamps to round-trip.
 */
using System;
using System.IO;
using System.Linq;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TelroTo.Modules.SystemReporting.Managers
{
    using Common.Constants;
    using V1 = TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1;

    /// <summary>
    ///   This class manages the data collection journal.
    /// </summary>
    public class DataCollectionJournalManager : IDataCollectionJournalManager
    {
        private readonly ILoggerHelper _logger;
        private readonly IMappingHelper _mappingHelper;

        /// <summary>
        /// Same text as SystemReportingModuleSettings.DataCollection.JournalFileName.
        /// </summary>
        private string JournalName => "data_collection_history.json";

        public DataCollectionJournalManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(DataCollectionLogEntry));
            _mappingHelper = mappingHelper;
        }

        /// <inheritdoc />
        public TelroTo.Modules.SystemReporting.Models.DataCollectionLogEntry GetLastEntry(Guid productId, string sourceFileName)
        {
            if (productId == Guid.Empty)
            {
                throw new ArgumentNullException(nameof(productId));
            }

            if (string.IsNullOrEmpty(sourceFileName))
            {
                throw new ArgumentNullException(nameof(sourceFileName));
            }

            var collectionHistoryFilePath = GetJournalPath(productId.ToString(), sourceFileName);

            if (File.Exists(collectionHistoryFilePath))
            {
                // The file is read line by line to reach the last one, so the cost grows with the
                // length of the history.
                var lastEntry = JsonConvert.DeserializeObject<V1.DataCollectionLogEntry>(
                    File.ReadLines(collectionHistoryFilePath).Last(),
                    new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd_HH:mm:ss" });
                return _mappingHelper.Map<V1.DataCollectionLogEntry, TelroTo.Modules.SystemReporting.Models.DataCollectionLogEntry>(lastEntry);
            }

            return null;
        }

        /// <inheritdoc />
        public void AddEntry(Guid productId, TelroTo.Modules.SystemReporting.Models.DataCollectionLogEntry entry)
        {
            if (productId == Guid.Empty)
            {
                throw new ArgumentNullException(nameof(productId));
            }

            if (entry == null)
            {
                throw new ArgumentNullException(nameof(entry));
            }

            try
            {
                // The folder is named after the source file without its extension, the same key
                // that IsDataCollectionNeeded passes to GetLastEntry.
                var fileName = Path.GetFileNameWithoutExtension(entry.SourceFilePath.LocalPath);
                // OpenOrCreate opens an existing file at its start, so the seek to the end below
                // keeps earlier lines. Failures such as a missing folder are logged and not
                // rethrown.
                using (var fileStream = new FileStream(GetJournalPath(productId.ToString(), fileName), FileMode.OpenOrCreate))
                {
                    using (var streamWriter = new StreamWriter(fileStream))
                    {
                        // Default formatting writes the entry on a single line, which GetLastEntry
                        // relies on.
                        var serializedJson = JsonConvert.SerializeObject(entry, new JsonSerializerSettings { DateFormatString = "yyyy-MM-dd_HH:mm:ss" });
                        fileStream.Seek(0, SeekOrigin.End); // append at the end if file already exists
                        streamWriter.WriteLine(serializedJson);
                        streamWriter.Close();
                        fileStream.Close();
                    }
                }
            }
            catch (Exception e)
            {
                _logger.TraceError(e, "Could not add a new entry");
            }
        }

        private string GetJournalPath(string productId, string sourceFileName)
        {
            var dataCollectionFilesFolder = GlobalConstants.GetProductDataCollectionFolder(productId);
            return Path.Combine(dataCollectionFilesFolder, sourceFileName, JournalName);
        }
    }
}
