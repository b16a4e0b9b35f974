namespace Lantedor.UnitAssistant.Interface.Settings
{
    using System.Collections.Generic;
    using Lantedor.Platform.Audit;
    using Lantedor.UnitAssistant.Interface.Command;

    /// <summary>
    /// Security settings are the category of setting allowing changing values that affect all the unit.
    /// </summary>
    [UarMessageModel]
    public class SecuritySettings : Settings
    {
        /// <summary>
        /// The nested certificate settings share the same dictionary, so both objects read and
        /// write the same keys.
        /// </summary>
        public SecuritySettings(Dictionary<string, string> settingsList)
            : base(settingsList)
        {
            CertificateManagementSettings = new CertificateManagementSettings(settingsList);
        }

        [DrillDownAudit("2D78E2B5-1BCD-42D4-AC38-7BDE32354B5D")]
        public CertificateManagementSettings CertificateManagementSettings { get; set; }
    }
}
