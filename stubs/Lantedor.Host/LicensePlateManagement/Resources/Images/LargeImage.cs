// Stand-in for the host's Lantedor.LicensePlateManagement.Resources.Images.LargeImage (the large icons of the licence-plate plug-ins).
namespace Lantedor.LicensePlateManagement.Resources.Images
{
    public enum LargeImage
    {
        AutoVuStatsPerZone,
        DailyUsageReport,
        ImgLprDuplicateReadsReport,
        MultiRegionHit,
        ParkValidationIconLarge,
        Patroller,
        ReportLprsHitsPerDay,
        ZoneOccupationReport,
    }
}
