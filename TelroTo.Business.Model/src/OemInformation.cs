namespace TelroTo.Business.Model
{
    /// <summary>What an appliance's OEM model string tells: hardware model, image revision, part and serial numbers.</summary>
    public class OemInformation
    {
        public OemInformation(string hardwareModel, string softwareRevision, string lantedorPartNumber, string lantedorSerialNumber)
        {
            HardwareModel = hardwareModel;
            SoftwareRevision = softwareRevision;
            LantedorPartNumber = lantedorPartNumber;
            LantedorSerialNumber = lantedorSerialNumber;
        }

        public string HardwareModel { get; }
        public string SoftwareRevision { get; }
        public string LantedorPartNumber { get; }
        public string LantedorSerialNumber { get; }
    }
}
