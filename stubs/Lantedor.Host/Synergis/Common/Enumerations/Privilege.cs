// Stand-in for the host platform's user privilege enumeration.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum Privilege
    {
        None = 0,
        AddAccessControlUnits,
        DeleteAccessControlUnits,
        ModifyVideoUnits,
        ViewAdvancedCredentialInformation,
        ActivityTrailsReport,
        AllowAlarmManagement,
        AllowVisitorManagement,
        AuditTrailsReport,
        BlockUnblockVideo,
        CertificateManagementSettings,
        ConvertExportedFiles,
        CredentialManagement,
        EditNetwork,
        GeneralSettingsFeatures,
        HealthReport,
        HotlistAndPermitEditor,
        IncidentBaseReportMC,
        IncidentConfigurationTask,
        IncidentMonitoringTask,
        IncidentProfilesReportMC,
        IncidentReportMC,
        IncidentsReport,
        LogicalViewTask,
        MapDesignerTask,
        MapMonitoringTask,
        PointOfSaleReport,
        ReconcileInventories,
        RemoteConfigurationTask,
        RunConfigTool,
        RunSaasConfiguration,
        Surveillance,
        SystemStatusTask,
        SystemTask,
        UnitDiscoveryTool,
        UnitsConfigurationReport,
        UpdateAccessControlUnitCertificate,
        UpdateVideoUnitCertificate,
        ViewCharts,
        ViewDashboards,
        ViewVisitors
    }
}
