// Stand-in for the host platform's text tokens named by the CRC of their text id (Lantedor.Sentinel.Resources.TokenCRC); read as numbers through TLanguage.GetString(int).
namespace Lantedor.Sentinel.Resources
{
    public enum TokenCRC
    {
        MessagesAutovuHttpAppliance,
        MessagesAutovuHttpsSecureAppliance,
        MessagesAutovuLicensePlateManagement,
        MessagesAutovuSshAppliance,
        MessagesAutovuTelnetAppliance,
        ReportsAverage,
        ReportsCapacity,
        ReportsFromDate,
        ReportsLprRules,
        ReportsOccupiedPercentage,
        ReportsPatrollers,
        ReportsToDate,
        ReportsVehicle,
        TitleTimePeriod,
    }
}
