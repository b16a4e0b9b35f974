using System.Xml.Serialization;

namespace SMC.Protocol.HealthReport
{
    /// <summary>
    /// The result of one check of a health report; the description and details are string names the host
    /// translates when it knows them, with their parameters.
    /// </summary>
    public class VerificationResultItem
    {
        [XmlElement("Description")]
        public string Description { get; set; }

        [XmlElement("Result")]
        public VerificationResult Result { get; set; } = new VerificationResult();

        [XmlElement("PassedDetails")]
        public string PassedDetails { get; set; }

        [XmlArray("PassedDetailsParams")]
        [XmlArrayItem("Param")]
        public string[] PassedDetailsParams { get; set; } = new string[0];

        [XmlElement("PassedWithWarningsDetails")]
        public string PassedWithWarningsDetails { get; set; }

        [XmlArray("PassedWithWarningsDetailsParams")]
        [XmlArrayItem("Param")]
        public string[] PassedWithWarningsDetailsParams { get; set; } = new string[0];

        [XmlElement("FailedDetails")]
        public string FailedDetails { get; set; }

        [XmlArray("FailedDetailsParams")]
        [XmlArrayItem("Param")]
        public string[] FailedDetailsParams { get; set; } = new string[0];
    }
}
