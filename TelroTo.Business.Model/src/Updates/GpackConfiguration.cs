using System.Collections.Generic;
using TelroTo.Business.Model.Alerts;

namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// Gpack configuration for downloading and installing
    /// </summary>
    public class GpackConfiguration
    {
        /// <summary>
        /// Complete list of updates from a Gpack.
        /// </summary>
        public IEnumerable<Update> Updates { get; set; } = new List<Update>();

        /// <summary>
        /// Both collections default to empty lists, so consumers can enumerate them without a null
        /// check unless they are set to null.
        /// </summary>
        public IEnumerable<CompatibilityAlert> CompatibilityAlerts { get; set; } = new List<CompatibilityAlert>();
    }
}
