// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportsConstants (the names of the report columns shared by the reports; each named as its column).
namespace Lantedor.Synergis.Reporting
{
    public static class ReportsConstants
    {
        public const string Address = "Address";

        public const string CivicNumber = "CivicNumber";

        public const string EventID = "EventID";

        public const string EventTimestamp = "EventTimestamp";

        public const string EventType = "EventType";

        public const string IsHit = "IsHit";

        public const string IsManualEntry = "IsManualEntry";

        public const string Latitude = "Latitude";

        public const string Longitude = "Longitude";

        public const string LotId = "LotId";

        public const string LprCameraDeviceId = "LprCameraDeviceId";

        public const string LprContextImage = "LprContextImage";

        public const string LprHitId = "LprHitId";

        public const string LprHitType = "LprHitType";

        public const string LprHitTypeName = "LprHitTypeName";

        public const string LprPlate = "LprPlate";

        public const string LprPlateImage = "LprPlateImage";

        public const string LprPlateState = "LprPlateState";

        public const string LprReadId = "LprReadId";

        public const string LprRejectReason = "LprRejectReason";

        public const string LprRuleGuid = "LprRuleGuid";

        public const string LprRuleName = "LprRuleName";

        public const string LprTimestampImported = "LprTimestampImported";

        public const string LprTimestampUtcImported = "LprTimestampUtcImported";

        public const string LprTireImage = "LprTireImage";

        public const string LprUnitGuid = "LprUnitGuid";

        public const string PatrollerGuid = "PatrollerGuid";

        public const string ProtectionExpiration = "ProtectionExpiration";

        public const string SourceEntityGuid = "SourceEntityGuid";

        public const string SourceEntityName = "SourceEntityName";

        public const string Speed = "Speed";

        public const string StreetName = "StreetName";

        public const string UserGuid = "UserGuid";
    }
}
