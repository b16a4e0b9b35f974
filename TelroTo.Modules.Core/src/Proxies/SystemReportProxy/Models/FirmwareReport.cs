namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    /// <summary>
    /// The unit models and firmware or platform versions of a system, per kind of unit, sent to ask for recommendations.
    /// </summary>
    public class FirmwareReport
    {
        public string SecurityCenterVersion { get; set; }
        public string DirectoryLanguage { get; set; }
        public System.Collections.Generic.List<ModelFirmware> VideoModelFirmwares { get; set; }
        public System.Collections.Generic.List<ModelFirmware> AccessControlModelFirmwares { get; set; }
        public System.Collections.Generic.List<ModelFirmware> LPRModelFirmwares { get; set; }
        public System.Collections.Generic.List<ModelFirmware> InterfaceModuleModelFirmwares { get; set; }
        public System.Collections.Generic.List<ModelPlatform> VideoModelPlatforms { get; set; }
        public System.Collections.Generic.List<ModelPlatform> AccessControlModelPlatforms { get; set; }
        public System.Collections.Generic.List<ModelPlatform> LPRModelPlatforms { get; set; }
    }
}
