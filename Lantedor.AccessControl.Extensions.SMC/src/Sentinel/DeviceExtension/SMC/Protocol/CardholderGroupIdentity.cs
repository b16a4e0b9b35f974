using System;
using System.Xml.Serialization;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>A cardholder group the unit holds, with the guard (version) of what it holds of it.</summary>
    [XmlType("CardholderGroup")]
    public class CardholderGroupIdentity
    {
        public Guid IdGroup { get; set; }

        public string Guard { get; set; }
    }
}
