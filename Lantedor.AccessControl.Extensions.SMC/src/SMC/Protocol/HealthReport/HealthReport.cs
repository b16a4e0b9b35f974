using System.Xml.Serialization;

namespace SMC.Protocol.HealthReport
{
    /// <summary>
    /// The health report of one element of the unit (the controller, an interface module), pointed to by
    /// <see cref="Pointer"/>, with the result of each of its checks.
    /// </summary>
    [XmlRoot("HealthReport")]
    public class HealthReport
    {
        [XmlElement("Pointer")]
        public string Pointer { get; set; }

        [XmlArray("VerificationResultItems")]
        [XmlArrayItem("VerificationResultItem")]
        public VerificationResultItem[] VerificationResultItems { get; set; } = new VerificationResultItem[0];
    }
}
