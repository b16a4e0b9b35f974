/*
 * Input for an update query: system id, machine details, installed products, chosen update ids and
 * a flag for Security Center updates.
 */
using TelroTo.Business.Model.Products;
using System.Collections.Generic;
using System.Linq;

namespace TelroTo.Business.Model.Updates
{
    public class GetUpdatesRequest
    {
        public string SecurityCenterSystemId { get; set; }
        public MachineInformation MachineInformation { get; set; }
        public IEnumerable<Product> Products { get; set; }
        /// <summary>
        /// Defaults to an empty sequence, so it can be enumerated without a null check unless a
        /// caller assigns null.
        /// </summary>
        public IEnumerable<int> SelectedUpdateIds { get; set; } = Enumerable.Empty<int>();
        public bool IncludeSecurityCenterUpdates { get; set; }
    }
}
