/*
 * Journal of data collection entries per product: entries are added under a product ID and looked
 * up by product ID and source file name.
 */
using System;
using System.Xml.Serialization;
using TelroTo.Common;
using TelroTo.Common.Logging;
using TelroTo.Modules.SystemReporting.Models;

namespace TelroTo.Modules.SystemReporting.Managers
{
    public interface IDataCollectionJournalManager
    {
        DataCollectionLogEntry GetLastEntry(Guid productId, string sourceFileName);

        void AddEntry(Guid productId, DataCollectionLogEntry entry);
    }
}
