/*
 * Event data that wraps one item's installation progress. The value is set once here and is
 * read-only afterwards.
 */
using System;
using TelroTo.Business.Model;


namespace TelroTo.Business.Model.Events
{
    public class ItemInstallationProgressArgs : EventArgs
    {
        public ItemInstallationProgressArgs(ItemInstallationProgress itemProgress)
        {
            ItemProgress = itemProgress;
        }

        public ItemInstallationProgress ItemProgress { get; private set; }
    }
}
