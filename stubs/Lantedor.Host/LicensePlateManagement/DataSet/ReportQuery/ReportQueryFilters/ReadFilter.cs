// Stand-in for the host platform's fields of a plate read that a report query can filter on.
namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters
{
    public enum ReadFilter
    {
        CustomFields,
        DateTime,
        Multi,
        Mmr,
        PlateList,
        ExtraFields,
        RegionQuery,
        ClientTime,
        CustomField,
        HitFlag,
        HotListNotificationFlag,
        Id,
        ImportedEventTime,
        InventoryId,
        InventoryNodeGuid,
        IsManuallyRemoved,
        IsProtected,
        LicensePlate,
        LprPlate,
        LprState,
        LprUnitName,
        Metadata,
        Plate,
        Protected,
        ReadMetadata,
    }
}
