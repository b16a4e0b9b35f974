/*
 * Event data pairing a gpack item with its installation progress and optional detail text.
 */
using System;
using Common = TelroTo.Common;
using TelroTo.Business.Model.Items;

namespace TelroTo.Business.Model.Events
{
    public class GpackItemProgressArgs : EventArgs
    {
        public string Details { get; set; }
        public GpackItem GpackItem { get; set; }
        public Common.InstallationProgress InstallationProgress { get; set; }
    }
}
