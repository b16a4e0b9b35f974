/*
 * Collects the per-machine update bundles together with key/value additional information that
 * belongs to the master.
 */
using System.Collections.Generic;
using TelroTo.Business.Model.ProductModels;

namespace TelroTo.Business.Model
{
    public class SlavesUpdateInformation
    {
        public List<SlaveProductUpdateInformations> SlaveProductUpdateInformations { get; set; }

        public Dictionary<string, string> MasterAdditionalInformation { get; set; }
    }
}
