using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveList.V1
{
    /// <summary>
    /// Windows product with release, bitness, installation type and edition as plain strings.
    /// </summary>
    [XmlType("Windows")]
    public class Windows : MicrosoftProduct
    {
        public string ReleaseId { get; set; }

        public string Bitness { get; set; }

        public string InstallationType { get; set; }

        public string EditionId { get; set; }
    }
}
