/*
 * Lists the update ids chosen for one machine. The id sequence starts empty rather than null.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelroTo.Business.Model.Updates
{
    public class SlaveUpdateSelection
    {
        public string SlaveId { get; set; }
        public IEnumerable<int> SelectedUpdateIds = Enumerable.Empty<int>();
    }
}
