/*
 * Endpoint plus certificate bytes, which XmlSerializer writes as base64 text.
 */
namespace TelroTo.Business.Model.Serialization.ServiceInformation.V1
{
    public class ServiceInformation
    {
        public string Endpoint { get; set; }
        public byte[] Certificate { get; set; }
    }
}
