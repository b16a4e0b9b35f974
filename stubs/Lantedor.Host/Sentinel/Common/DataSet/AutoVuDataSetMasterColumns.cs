// Stand-in for the host platform's Lantedor.Sentinel.Common.DataSet.AutoVuDataSetMasterColumns (the names of the AutoVu
// data set's master columns; each named as its column).
namespace Lantedor.Sentinel.Common.DataSet
{
    public static class AutoVuDataSetMasterColumns
    {
        public const string Address = nameof(Address);

        public const string EventTimestamp = nameof(EventTimestamp);

        public const string IsEditedRead = nameof(IsEditedRead);

        public const string IsHit = nameof(IsHit);

        public const string IsManualEntry = nameof(IsManualEntry);

        public const string Latitude = nameof(Latitude);

        public const string Longitude = nameof(Longitude);

        public const string LprCameraDeviceName = nameof(LprCameraDeviceName);

        public const string LprPlate = nameof(LprPlate);

        public const string LprPlateState = nameof(LprPlateState);

        public const string LprTimestampUtcImported = nameof(LprTimestampUtcImported);

        public const string LprUnitGuid = nameof(LprUnitGuid);

        public const string LprUnitName = nameof(LprUnitName);

        public const string PatrollerGuid = nameof(PatrollerGuid);

        public const string PatrollerName = nameof(PatrollerName);

        public const string ProtectionExpiration = nameof(ProtectionExpiration);

        public const string RuleName = nameof(RuleName);

        public const string UserName = nameof(UserName);
    }
}
