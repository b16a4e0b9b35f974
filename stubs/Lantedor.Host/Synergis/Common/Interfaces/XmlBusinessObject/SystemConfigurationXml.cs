// Stand-in for the host platform's licence plate management settings of the system (Lantedor.Synergis.Common.Interfaces.XmlBusinessObject), as stored in the system configuration.
namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public class SystemConfigurationXml
    {
        public MapEngineSettingsXml MapEngineSettings { get; set; } = new MapEngineSettingsXml();

        public LprReportSettingsXml ReportSettings { get; set; } = new LprReportSettingsXml();

        public AcceptReasonsSettingsXml AcceptReasonsSettings { get; set; } = new AcceptReasonsSettingsXml();

        public HotlistSettingsXml HotlistSettings { get; set; } = new HotlistSettingsXml();

        public PermitSettingsXml PermitSettings { get; set; } = new PermitSettingsXml();

        public OvertimeSettingsXml OvertimeSettings { get; set; } = new OvertimeSettingsXml();
    }
}
