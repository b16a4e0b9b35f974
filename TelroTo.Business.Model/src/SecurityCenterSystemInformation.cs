/*
 * Pairs a Security Center system identifier with the collection policy that applies to it.
 */
using TelroTo.Common;

namespace TelroTo.Business.Model
{
    public class SecurityCenterSystemInformation
    {

        public string SystemId { get; set; }

        public CollectionPolicy CollectionPolicy { get; set; }
    }
}
