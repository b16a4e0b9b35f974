/*
 * Plain set of machine attributes: a test-unit flag, appliance model and image version, and part
 * and serial numbers.
 */
namespace TelroTo.Business.Model.Updates
{
    public class MachineInformation
    {
        public bool IsTestUnit { get; set; }
        public string ApplianceHardwareModel { get; set; }
        public string ApplianceImageVersion { get; set; }
        public string LantedorPartNumber { get; set; }
        public string LantedorSerialNumber { get; set; }
    }
}
