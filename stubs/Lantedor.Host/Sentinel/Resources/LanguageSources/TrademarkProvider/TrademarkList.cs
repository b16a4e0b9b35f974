// Stand-in for the host platform's trademarked AutoVu names (members as the code names them). TTrademark answers a named id with its name.
namespace Lantedor.Sentinel.Resources.LanguageSources.TrademarkProvider
{
    public enum TrademarkList
    {
        AutoVu_CityParkingEnforcementCount,
        AutoVu_ExternalSystemCount,
        AutoVu_FixedSharpLPRSCount,
        AutoVu_GeocodingProvider,
        AutoVu_LawEnforcementCount,
        AutoVu_MapProvider,
        AutoVu_MlpiPatrollerCount,
        AutoVu_ParkingZone,
        AutoVu_PatrollersWithMapInfoCount,
        AutoVu_UniversityParkingEnforcementCount,
    }
}
