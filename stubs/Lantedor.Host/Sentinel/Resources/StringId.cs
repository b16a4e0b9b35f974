// Stand-in for the host platform's named text ids (members as the code names them). TLanguage answers a named id with its name.

namespace Lantedor.Sentinel.Resources
{
    public enum StringId
    {
        AboutToStopRecording,
        FullRecording,
        InternalRecording,
        NoConnectionToSource,
        NotRecording,
        Recording,
        RelativeTimeDay,
        RelativeTimeHour,
        RelativeTimeMillisecond,
        RelativeTimeMinute,
        RelativeTimeNone,
        RelativeTimeSecond,
        RelativeTimeWeek,
        ReportAny,
        ReportNever,
        StartRecording,
        StopRecording,
        UnknownStatus,
        YearValidityRangeFullYearPolicy,
        Copyright,
        Patent,
        PatentLink,
        SecurityCenterCompact,
        TagVersion,
        ReportFilterLotStructure,
        Plate,
        AutoVuAdvancedSearch,
        LprInventoryDetails,
        AutoVuReportCompareWithInventory,
        MPH,
    }
}
