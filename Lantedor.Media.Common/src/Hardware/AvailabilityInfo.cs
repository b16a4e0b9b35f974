/*
 * Data contract pairing an availability flag with a text explanation; the parameterless
 * constructor leaves Available false and Information null.
 */
using System.Runtime.Serialization;

namespace Lantedor.Media.Common.Hardware
{
    [DataContract]
    public class AvailabilityInfo
    {
        [DataMember]
        public bool Available;

        [DataMember]
        public string Information;

        public AvailabilityInfo()
        {
        }

        public AvailabilityInfo(bool available, string information)
        {
            Available = available;
            Information = information;
        }
    }
}
