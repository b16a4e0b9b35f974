/*
 * Version 1 root of the enrollment request list, holding SlaveEnrollmentRequest elements inside an
 * Items wrapper, omitted when null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveEnrollmentRequestList.V1
{
    [XmlRoot("SlaveEnrollmentRequestList")]
    [VersionedSlaveEnrollmentRequestListSerializable(Version = 1)]
    public class SlaveEnrollmentRequestList
    {
        [XmlArray(ElementName = "Items", IsNullable = false)]
        [XmlArrayItem(Type = typeof(SlaveEnrollmentRequest))]
        public List<SlaveEnrollmentRequest> Items { get; set; }
    }
}
