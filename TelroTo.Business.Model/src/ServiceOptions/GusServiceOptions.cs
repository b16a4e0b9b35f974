/*
 * Extends ServiceOptions with a GusId and a sequence of route identifiers. The route identifiers
 * default to an empty sequence, not null.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelroTo.Business.Model.ServiceOptions
{
    public class GusServiceOptions : ServiceOptions
    {
        public string GusId { get; set; }
        public IEnumerable<string> GusRouteIds { get; set; } = Enumerable.Empty<string>();
    }
}
