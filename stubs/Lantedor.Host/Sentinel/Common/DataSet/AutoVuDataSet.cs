// Stand-in for the host platform's typed data set of the AutoVu report queries (Lantedor.Sentinel.Common.DataSet.AutoVuDataSet): the tables the
// licence-plate reports receive, with the columns and row accessors the reports read; the columns a report adds itself (plate reads, position, address) are read once added.
using System;
using System.Data;
using Lantedor.Synergis.Common.Interfaces.AutoVu;

namespace Lantedor.Sentinel.Common.DataSet
{
    public class AutoVuDataSet : System.Data.DataSet
    {
        /// <summary>Rows of the Hits query.</summary>
        public class HitsDataTable : DataTable
        {
            public HitsDataTable()
            {
                TableName = "Hits";
                Columns.Add("AttributesXml", typeof(string));
                Columns.Add("HasValidWatermark", typeof(bool));
                Columns.Add("HitId", typeof(Guid));
                Columns.Add("HitType", typeof(int));
                Columns.Add("IsProtected", typeof(bool));
                Columns.Add("LprRuleId", typeof(Guid));
                Columns.Add("Read1AttributesXml", typeof(string));
                Columns.Add("Read1CivicNumber", typeof(int));
                Columns.Add("Read1ContextImage", typeof(byte[]));
                Columns.Add("Read1ContextThumbnailImage", typeof(byte[]));
                Columns.Add("Read1Id", typeof(Guid));
                Columns.Add("Read1IsEditedRead", typeof(bool));
                Columns.Add("Read1IsManualRead", typeof(bool));
                Columns.Add("Read1LinkedReadId", typeof(Guid));
                Columns.Add("Read1LotId", typeof(Guid));
                Columns.Add("Read1LprCameraDeviceId", typeof(Guid));
                Columns.Add("Read1LprImage", typeof(byte[]));
                Columns.Add("Read1LprThumbnailImage", typeof(byte[]));
                Columns.Add("Read1OverviewOrTireImage", typeof(byte[]));
                Columns.Add("Read1OverviewOrTireThumbnailImage", typeof(byte[]));
                Columns.Add("Read1PatrollerId", typeof(Guid));
                Columns.Add("Read1PermitCategoryId", typeof(Guid));
                Columns.Add("Read1Plate", typeof(string));
                Columns.Add("Read1PlateState", typeof(string));
                Columns.Add("Read1Street", typeof(string));
                Columns.Add("Read1TimestampUtc", typeof(DateTime));
                Columns.Add("Read1UnitId", typeof(Guid));
                Columns.Add("Read1UserId", typeof(Guid));
                Columns.Add("Read1X", typeof(double));
                Columns.Add("Read1Y", typeof(double));
                Columns.Add("Read1ZoneId", typeof(Guid));
                Columns.Add("Read2AttributesXml", typeof(string));
                Columns.Add("Read2CivicNumber", typeof(int));
                Columns.Add("Read2ContextImage", typeof(byte[]));
                Columns.Add("Read2ContextThumbnailImage", typeof(byte[]));
                Columns.Add("Read2Id", typeof(Guid));
                Columns.Add("Read2IsEditedRead", typeof(bool));
                Columns.Add("Read2IsManualRead", typeof(bool));
                Columns.Add("Read2LinkedReadId", typeof(Guid));
                Columns.Add("Read2LotId", typeof(Guid));
                Columns.Add("Read2LprCameraDeviceId", typeof(Guid));
                Columns.Add("Read2LprImage", typeof(byte[]));
                Columns.Add("Read2LprThumbnailImage", typeof(byte[]));
                Columns.Add("Read2OverviewOrTireImage", typeof(byte[]));
                Columns.Add("Read2OverviewOrTireThumbnailImage", typeof(byte[]));
                Columns.Add("Read2PatrollerId", typeof(Guid));
                Columns.Add("Read2PermitCategoryId", typeof(Guid));
                Columns.Add("Read2Plate", typeof(string));
                Columns.Add("Read2PlateState", typeof(string));
                Columns.Add("Read2Street", typeof(string));
                Columns.Add("Read2TimestampUtc", typeof(DateTime));
                Columns.Add("Read2UnitId", typeof(Guid));
                Columns.Add("Read2UserId", typeof(Guid));
                Columns.Add("Read2X", typeof(double));
                Columns.Add("Read2Y", typeof(double));
                Columns.Add("Read2ZoneId", typeof(Guid));
                Columns.Add("RejectReason", typeof(string));
                Columns.Add("TimestampUtc", typeof(DateTime));
                Columns.Add("UserActionType", typeof(int));
                Columns.Add("ProcessedFlag", typeof(int));
                Columns.Add("TimestampUtcImported", typeof(DateTime));
                Columns.Add("TimestampImported", typeof(DateTime));
                Columns.Add("ProtectionExpirationUtc", typeof(DateTime));
            }

            public HitsRow this[int index] => (HitsRow)Rows[index];

            protected override Type GetRowType() => typeof(HitsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new HitsRow(builder);

            public DataColumn Read1UserIdColumn => Columns["Read1UserId"];

            public DataColumn ProcessedFlagColumn => Columns["ProcessedFlag"];

            public DataColumn TimestampUtcImportedColumn => Columns["TimestampUtcImported"];

            public DataColumn TimestampUtcColumn => Columns["TimestampUtc"];

            public DataColumn TimestampImportedColumn => Columns["TimestampImported"];

            public DataColumn RejectReasonColumn => Columns["RejectReason"];

            public DataColumn ProtectionExpirationUtcColumn => Columns["ProtectionExpirationUtc"];

            public DataColumn LprRuleIdColumn => Columns["LprRuleId"];

            public DataColumn HitTypeColumn => Columns["HitType"];

            public DataColumn HitIdColumn => Columns["HitId"];

            /// <summary>The columns, as a list taken now (columns may be renamed or added while it is walked).</summary>
            public System.Collections.Generic.IList<DataColumn> GetColumnsEnumerator() => new System.Collections.Generic.List<DataColumn>(System.Linq.Enumerable.Cast<DataColumn>(Columns));

            public DataColumn Read1ContextImageColumn => Columns["Read1ContextImage"];

            public DataColumn Read1ContextThumbnailImageColumn => Columns["Read1ContextThumbnailImage"];

            public DataColumn Read1LprCameraDeviceIdColumn => Columns["Read1LprCameraDeviceId"];

            public DataColumn Read1LprImageColumn => Columns["Read1LprImage"];

            public DataColumn Read1LprThumbnailImageColumn => Columns["Read1LprThumbnailImage"];

            public DataColumn Read1OverviewOrTireImageColumn => Columns["Read1OverviewOrTireImage"];

            public DataColumn Read1OverviewOrTireThumbnailImageColumn => Columns["Read1OverviewOrTireThumbnailImage"];

            public DataColumn Read1PatrollerIdColumn => Columns["Read1PatrollerId"];

            public DataColumn Read1PlateColumn => Columns["Read1Plate"];

            public DataColumn Read1PlateStateColumn => Columns["Read1PlateState"];

            public DataColumn Read1TimestampUtcColumn => Columns["Read1TimestampUtc"];

            public DataColumn Read1UnitIdColumn => Columns["Read1UnitId"];

            public DataColumn Read1ZoneIdColumn => Columns["Read1ZoneId"];

            public DataColumn Read2TimestampUtcColumn => Columns["Read2TimestampUtc"];

            public int Count => Rows.Count;

            public System.Collections.Generic.IEnumerator<HitsRow> GetEnumerator() => System.Linq.Enumerable.Cast<HitsRow>(Rows).GetEnumerator();
        }

        public class HitsRow : DataRow
        {
            protected internal HitsRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string AttributesXml
            {
                get => (string)this["AttributesXml"];
                set => this["AttributesXml"] = value;
            }

            public bool IsAttributesXmlNull() => IsNull("AttributesXml");

            public bool HasValidWatermark
            {
                get => (bool)this["HasValidWatermark"];
                set => this["HasValidWatermark"] = value;
            }

            public bool IsHasValidWatermarkNull() => IsNull("HasValidWatermark");

            public Guid HitId
            {
                get => (Guid)this["HitId"];
                set => this["HitId"] = value;
            }

            public bool IsHitIdNull() => IsNull("HitId");

            public int HitType
            {
                get => (int)this["HitType"];
                set => this["HitType"] = value;
            }

            public bool IsHitTypeNull() => IsNull("HitType");

            public bool IsProtected
            {
                get => (bool)this["IsProtected"];
                set => this["IsProtected"] = value;
            }

            public bool IsIsProtectedNull() => IsNull("IsProtected");

            public Guid LprRuleId
            {
                get => (Guid)this["LprRuleId"];
                set => this["LprRuleId"] = value;
            }

            public bool IsLprRuleIdNull() => IsNull("LprRuleId");

            public string Read1AttributesXml
            {
                get => (string)this["Read1AttributesXml"];
                set => this["Read1AttributesXml"] = value;
            }

            public bool IsRead1AttributesXmlNull() => IsNull("Read1AttributesXml");

            public int Read1CivicNumber
            {
                get => (int)this["Read1CivicNumber"];
                set => this["Read1CivicNumber"] = value;
            }

            public bool IsRead1CivicNumberNull() => IsNull("Read1CivicNumber");

            public byte[] Read1ContextImage
            {
                get => (byte[])this["Read1ContextImage"];
                set => this["Read1ContextImage"] = value;
            }

            public bool IsRead1ContextImageNull() => IsNull("Read1ContextImage");

            public byte[] Read1ContextThumbnailImage
            {
                get => (byte[])this["Read1ContextThumbnailImage"];
                set => this["Read1ContextThumbnailImage"] = value;
            }

            public bool IsRead1ContextThumbnailImageNull() => IsNull("Read1ContextThumbnailImage");

            public Guid Read1Id
            {
                get => (Guid)this["Read1Id"];
                set => this["Read1Id"] = value;
            }

            public bool IsRead1IdNull() => IsNull("Read1Id");

            public bool Read1IsEditedRead
            {
                get => (bool)this["Read1IsEditedRead"];
                set => this["Read1IsEditedRead"] = value;
            }

            public bool IsRead1IsEditedReadNull() => IsNull("Read1IsEditedRead");

            public bool Read1IsManualRead
            {
                get => (bool)this["Read1IsManualRead"];
                set => this["Read1IsManualRead"] = value;
            }

            public bool IsRead1IsManualReadNull() => IsNull("Read1IsManualRead");

            public Guid Read1LinkedReadId
            {
                get => (Guid)this["Read1LinkedReadId"];
                set => this["Read1LinkedReadId"] = value;
            }

            public bool IsRead1LinkedReadIdNull() => IsNull("Read1LinkedReadId");

            public Guid Read1LotId
            {
                get => (Guid)this["Read1LotId"];
                set => this["Read1LotId"] = value;
            }

            public bool IsRead1LotIdNull() => IsNull("Read1LotId");

            public Guid Read1LprCameraDeviceId
            {
                get => (Guid)this["Read1LprCameraDeviceId"];
                set => this["Read1LprCameraDeviceId"] = value;
            }

            public bool IsRead1LprCameraDeviceIdNull() => IsNull("Read1LprCameraDeviceId");

            public byte[] Read1LprImage
            {
                get => (byte[])this["Read1LprImage"];
                set => this["Read1LprImage"] = value;
            }

            public bool IsRead1LprImageNull() => IsNull("Read1LprImage");

            public byte[] Read1LprThumbnailImage
            {
                get => (byte[])this["Read1LprThumbnailImage"];
                set => this["Read1LprThumbnailImage"] = value;
            }

            public bool IsRead1LprThumbnailImageNull() => IsNull("Read1LprThumbnailImage");

            public byte[] Read1OverviewOrTireImage
            {
                get => (byte[])this["Read1OverviewOrTireImage"];
                set => this["Read1OverviewOrTireImage"] = value;
            }

            public bool IsRead1OverviewOrTireImageNull() => IsNull("Read1OverviewOrTireImage");

            public byte[] Read1OverviewOrTireThumbnailImage
            {
                get => (byte[])this["Read1OverviewOrTireThumbnailImage"];
                set => this["Read1OverviewOrTireThumbnailImage"] = value;
            }

            public bool IsRead1OverviewOrTireThumbnailImageNull() => IsNull("Read1OverviewOrTireThumbnailImage");

            public Guid Read1PatrollerId
            {
                get => (Guid)this["Read1PatrollerId"];
                set => this["Read1PatrollerId"] = value;
            }

            public bool IsRead1PatrollerIdNull() => IsNull("Read1PatrollerId");

            public Guid Read1PermitCategoryId
            {
                get => (Guid)this["Read1PermitCategoryId"];
                set => this["Read1PermitCategoryId"] = value;
            }

            public bool IsRead1PermitCategoryIdNull() => IsNull("Read1PermitCategoryId");

            public string Read1Plate
            {
                get => (string)this["Read1Plate"];
                set => this["Read1Plate"] = value;
            }

            public bool IsRead1PlateNull() => IsNull("Read1Plate");

            public string Read1PlateState
            {
                get => (string)this["Read1PlateState"];
                set => this["Read1PlateState"] = value;
            }

            public bool IsRead1PlateStateNull() => IsNull("Read1PlateState");

            public string Read1Street
            {
                get => (string)this["Read1Street"];
                set => this["Read1Street"] = value;
            }

            public bool IsRead1StreetNull() => IsNull("Read1Street");

            public DateTime Read1TimestampUtc
            {
                get => (DateTime)this["Read1TimestampUtc"];
                set => this["Read1TimestampUtc"] = value;
            }

            public bool IsRead1TimestampUtcNull() => IsNull("Read1TimestampUtc");

            public Guid Read1UnitId
            {
                get => (Guid)this["Read1UnitId"];
                set => this["Read1UnitId"] = value;
            }

            public bool IsRead1UnitIdNull() => IsNull("Read1UnitId");

            public Guid Read1UserId
            {
                get => (Guid)this["Read1UserId"];
                set => this["Read1UserId"] = value;
            }

            public bool IsRead1UserIdNull() => IsNull("Read1UserId");

            public double Read1X
            {
                get => (double)this["Read1X"];
                set => this["Read1X"] = value;
            }

            public bool IsRead1XNull() => IsNull("Read1X");

            public double Read1Y
            {
                get => (double)this["Read1Y"];
                set => this["Read1Y"] = value;
            }

            public bool IsRead1YNull() => IsNull("Read1Y");

            public Guid Read1ZoneId
            {
                get => (Guid)this["Read1ZoneId"];
                set => this["Read1ZoneId"] = value;
            }

            public bool IsRead1ZoneIdNull() => IsNull("Read1ZoneId");

            public string Read2AttributesXml
            {
                get => (string)this["Read2AttributesXml"];
                set => this["Read2AttributesXml"] = value;
            }

            public bool IsRead2AttributesXmlNull() => IsNull("Read2AttributesXml");

            public int Read2CivicNumber
            {
                get => (int)this["Read2CivicNumber"];
                set => this["Read2CivicNumber"] = value;
            }

            public bool IsRead2CivicNumberNull() => IsNull("Read2CivicNumber");

            public byte[] Read2ContextImage
            {
                get => (byte[])this["Read2ContextImage"];
                set => this["Read2ContextImage"] = value;
            }

            public bool IsRead2ContextImageNull() => IsNull("Read2ContextImage");

            public byte[] Read2ContextThumbnailImage
            {
                get => (byte[])this["Read2ContextThumbnailImage"];
                set => this["Read2ContextThumbnailImage"] = value;
            }

            public bool IsRead2ContextThumbnailImageNull() => IsNull("Read2ContextThumbnailImage");

            public Guid Read2Id
            {
                get => (Guid)this["Read2Id"];
                set => this["Read2Id"] = value;
            }

            public bool IsRead2IdNull() => IsNull("Read2Id");

            public bool Read2IsEditedRead
            {
                get => (bool)this["Read2IsEditedRead"];
                set => this["Read2IsEditedRead"] = value;
            }

            public bool IsRead2IsEditedReadNull() => IsNull("Read2IsEditedRead");

            public bool Read2IsManualRead
            {
                get => (bool)this["Read2IsManualRead"];
                set => this["Read2IsManualRead"] = value;
            }

            public bool IsRead2IsManualReadNull() => IsNull("Read2IsManualRead");

            public Guid Read2LinkedReadId
            {
                get => (Guid)this["Read2LinkedReadId"];
                set => this["Read2LinkedReadId"] = value;
            }

            public bool IsRead2LinkedReadIdNull() => IsNull("Read2LinkedReadId");

            public Guid Read2LotId
            {
                get => (Guid)this["Read2LotId"];
                set => this["Read2LotId"] = value;
            }

            public bool IsRead2LotIdNull() => IsNull("Read2LotId");

            public Guid Read2LprCameraDeviceId
            {
                get => (Guid)this["Read2LprCameraDeviceId"];
                set => this["Read2LprCameraDeviceId"] = value;
            }

            public bool IsRead2LprCameraDeviceIdNull() => IsNull("Read2LprCameraDeviceId");

            public byte[] Read2LprImage
            {
                get => (byte[])this["Read2LprImage"];
                set => this["Read2LprImage"] = value;
            }

            public bool IsRead2LprImageNull() => IsNull("Read2LprImage");

            public byte[] Read2LprThumbnailImage
            {
                get => (byte[])this["Read2LprThumbnailImage"];
                set => this["Read2LprThumbnailImage"] = value;
            }

            public bool IsRead2LprThumbnailImageNull() => IsNull("Read2LprThumbnailImage");

            public byte[] Read2OverviewOrTireImage
            {
                get => (byte[])this["Read2OverviewOrTireImage"];
                set => this["Read2OverviewOrTireImage"] = value;
            }

            public bool IsRead2OverviewOrTireImageNull() => IsNull("Read2OverviewOrTireImage");

            public byte[] Read2OverviewOrTireThumbnailImage
            {
                get => (byte[])this["Read2OverviewOrTireThumbnailImage"];
                set => this["Read2OverviewOrTireThumbnailImage"] = value;
            }

            public bool IsRead2OverviewOrTireThumbnailImageNull() => IsNull("Read2OverviewOrTireThumbnailImage");

            public Guid Read2PatrollerId
            {
                get => (Guid)this["Read2PatrollerId"];
                set => this["Read2PatrollerId"] = value;
            }

            public bool IsRead2PatrollerIdNull() => IsNull("Read2PatrollerId");

            public Guid Read2PermitCategoryId
            {
                get => (Guid)this["Read2PermitCategoryId"];
                set => this["Read2PermitCategoryId"] = value;
            }

            public bool IsRead2PermitCategoryIdNull() => IsNull("Read2PermitCategoryId");

            public string Read2Plate
            {
                get => (string)this["Read2Plate"];
                set => this["Read2Plate"] = value;
            }

            public bool IsRead2PlateNull() => IsNull("Read2Plate");

            public string Read2PlateState
            {
                get => (string)this["Read2PlateState"];
                set => this["Read2PlateState"] = value;
            }

            public bool IsRead2PlateStateNull() => IsNull("Read2PlateState");

            public string Read2Street
            {
                get => (string)this["Read2Street"];
                set => this["Read2Street"] = value;
            }

            public bool IsRead2StreetNull() => IsNull("Read2Street");

            public DateTime Read2TimestampUtc
            {
                get => (DateTime)this["Read2TimestampUtc"];
                set => this["Read2TimestampUtc"] = value;
            }

            public bool IsRead2TimestampUtcNull() => IsNull("Read2TimestampUtc");

            public Guid Read2UnitId
            {
                get => (Guid)this["Read2UnitId"];
                set => this["Read2UnitId"] = value;
            }

            public bool IsRead2UnitIdNull() => IsNull("Read2UnitId");

            public Guid Read2UserId
            {
                get => (Guid)this["Read2UserId"];
                set => this["Read2UserId"] = value;
            }

            public bool IsRead2UserIdNull() => IsNull("Read2UserId");

            public double Read2X
            {
                get => (double)this["Read2X"];
                set => this["Read2X"] = value;
            }

            public bool IsRead2XNull() => IsNull("Read2X");

            public double Read2Y
            {
                get => (double)this["Read2Y"];
                set => this["Read2Y"] = value;
            }

            public bool IsRead2YNull() => IsNull("Read2Y");

            public Guid Read2ZoneId
            {
                get => (Guid)this["Read2ZoneId"];
                set => this["Read2ZoneId"] = value;
            }

            public bool IsRead2ZoneIdNull() => IsNull("Read2ZoneId");

            public string RejectReason
            {
                get => (string)this["RejectReason"];
                set => this["RejectReason"] = value;
            }

            public bool IsRejectReasonNull() => IsNull("RejectReason");

            public DateTime TimestampUtc
            {
                get => (DateTime)this["TimestampUtc"];
                set => this["TimestampUtc"] = value;
            }

            public bool IsTimestampUtcNull() => IsNull("TimestampUtc");

            public int UserActionType
            {
                get => (int)this["UserActionType"];
                set => this["UserActionType"] = value;
            }

            public bool IsUserActionTypeNull() => IsNull("UserActionType");

            /// <summary>A column the report adds to the query's table (null until then or when empty).</summary>
            public string Address
            {
                get => Table.Columns.Contains("Address") ? this["Address"] as string : null;
                set => this["Address"] = value;
            }

            /// <summary>A column the report adds to the query's table (null until then or when empty).</summary>
            public HitRead HitRead
            {
                get => Table.Columns.Contains("HitRead") ? this["HitRead"] as HitRead : null;
                set => this["HitRead"] = value;
            }

            /// <summary>A column the report adds to the query's table (null until then or when empty).</summary>
            public double Latitude
            {
                get => (double)this["Latitude"];
                set => this["Latitude"] = value;
            }

            /// <summary>A column the report adds to the query's table (null until then or when empty).</summary>
            public double Longitude
            {
                get => (double)this["Longitude"];
                set => this["Longitude"] = value;
            }

            /// <summary>A column the report adds to the query's table (null until then or when empty).</summary>
            public string LprAcceptReason
            {
                get => Table.Columns.Contains("LprAcceptReason") ? this["LprAcceptReason"] as string : null;
                set => this["LprAcceptReason"] = value;
            }

            /// <summary>A column the report adds to the query's table (null until then or when empty).</summary>
            public bool LprHitIsEnforced
            {
                get => (bool)this["LprHitIsEnforced"];
                set => this["LprHitIsEnforced"] = value;
            }

            /// <summary>A column the report adds to the query's table (null until then or when empty).</summary>
            public PlateRead PlateRead1
            {
                get => Table.Columns.Contains("PlateRead1") ? this["PlateRead1"] as PlateRead : null;
                set => this["PlateRead1"] = value;
            }

            /// <summary>A column the report adds to the query's table (null until then or when empty).</summary>
            public PlateRead PlateRead2
            {
                get => Table.Columns.Contains("PlateRead2") ? this["PlateRead2"] as PlateRead : null;
                set => this["PlateRead2"] = value;
            }

            public int ProcessedFlag
            {
                get => (int)this["ProcessedFlag"];
                set => this["ProcessedFlag"] = value;
            }

            public bool IsProcessedFlagNull() => IsNull("ProcessedFlag");
        }

        /// <summary>Rows of the Reads query.</summary>
        public class ReadsDataTable : DataTable
        {
            public ReadsDataTable()
            {
                TableName = "Reads";
                Columns.Add("AttributesXml", typeof(string));
                Columns.Add("CivicNumber", typeof(int));
                Columns.Add("ContextImage", typeof(byte[]));
                Columns.Add("ContextThumbnailImage", typeof(byte[]));
                Columns.Add("HasValidWatermark", typeof(bool));
                Columns.Add("InventoryIndex", typeof(int));
                Columns.Add("IsEditedRead", typeof(bool));
                Columns.Add("IsHit", typeof(bool));
                Columns.Add("IsManualRead", typeof(bool));
                Columns.Add("IsProtected", typeof(bool));
                Columns.Add("LinkedReadId", typeof(Guid));
                Columns.Add("LotId", typeof(Guid));
                Columns.Add("LprCameraDeviceId", typeof(Guid));
                Columns.Add("LprImage", typeof(byte[]));
                Columns.Add("LprThumbnailImage", typeof(byte[]));
                Columns.Add("OverviewOrTireImage", typeof(byte[]));
                Columns.Add("OverviewOrTireThumbnailImage", typeof(byte[]));
                Columns.Add("PatrollerId", typeof(Guid));
                Columns.Add("PermitCategoryId", typeof(Guid));
                Columns.Add("Plate", typeof(string));
                Columns.Add("PlateState", typeof(string));
                Columns.Add("ReadId", typeof(Guid));
                Columns.Add("Street", typeof(string));
                Columns.Add("TimestampUtc", typeof(DateTime));
                Columns.Add("UnitId", typeof(Guid));
                Columns.Add("UserId", typeof(Guid));
                Columns.Add("X", typeof(double));
                Columns.Add("Y", typeof(double));
                Columns.Add("ZoneId", typeof(Guid));
                Columns.Add("TimestampUtcImported", typeof(DateTime));
                Columns.Add("TimestampImported", typeof(DateTime));
                Columns.Add("TimeSpanParked", typeof(TimeSpan));
                Columns.Add("ProtectionExpirationUtc", typeof(DateTime));
            }

            public ReadsRow this[int index] => (ReadsRow)Rows[index];

            protected override Type GetRowType() => typeof(ReadsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ReadsRow(builder);

            public DataColumn ContextImageColumn => Columns["ContextImage"];

            public DataColumn ContextThumbnailImageColumn => Columns["ContextThumbnailImage"];

            public DataColumn LprImageColumn => Columns["LprImage"];

            public DataColumn LprThumbnailImageColumn => Columns["LprThumbnailImage"];

            public DataColumn OverviewOrTireImageColumn => Columns["OverviewOrTireImage"];

            public DataColumn OverviewOrTireThumbnailImageColumn => Columns["OverviewOrTireThumbnailImage"];

            public DataColumn ZoneIdColumn => Columns["ZoneId"];

            public DataColumn StreetColumn => Columns["Street"];

            public DataColumn PermitCategoryIdColumn => Columns["PermitCategoryId"];

            public DataColumn LotIdColumn => Columns["LotId"];

            public DataColumn XColumn => Columns["X"];

            public DataColumn YColumn => Columns["Y"];

            public DataColumn UserIdColumn => Columns["UserId"];

            public DataColumn UnitIdColumn => Columns["UnitId"];

            public DataColumn TimestampUtcImportedColumn => Columns["TimestampUtcImported"];

            public DataColumn TimestampUtcColumn => Columns["TimestampUtc"];

            public DataColumn TimestampImportedColumn => Columns["TimestampImported"];

            public DataColumn TimeSpanParkedColumn => Columns["TimeSpanParked"];

            public DataColumn ReadIdColumn => Columns["ReadId"];

            public DataColumn ProtectionExpirationUtcColumn => Columns["ProtectionExpirationUtc"];

            public DataColumn PlateStateColumn => Columns["PlateState"];

            public DataColumn PlateColumn => Columns["Plate"];

            public DataColumn PatrollerIdColumn => Columns["PatrollerId"];

            public DataColumn IsManualReadColumn => Columns["IsManualRead"];

            public DataColumn CivicNumberColumn => Columns["CivicNumber"];

            /// <summary>The columns, as a list taken now (columns may be renamed or added while it is walked).</summary>
            public System.Collections.Generic.IList<DataColumn> GetColumnsEnumerator() => new System.Collections.Generic.List<DataColumn>(System.Linq.Enumerable.Cast<DataColumn>(Columns));

            public int Count => Rows.Count;

            public System.Collections.Generic.IEnumerator<ReadsRow> GetEnumerator() => System.Linq.Enumerable.Cast<ReadsRow>(Rows).GetEnumerator();
        }

        public class ReadsRow : DataRow
        {
            protected internal ReadsRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string AttributesXml
            {
                get => (string)this["AttributesXml"];
                set => this["AttributesXml"] = value;
            }

            public bool IsAttributesXmlNull() => IsNull("AttributesXml");

            public int CivicNumber
            {
                get => (int)this["CivicNumber"];
                set => this["CivicNumber"] = value;
            }

            public bool IsCivicNumberNull() => IsNull("CivicNumber");

            public byte[] ContextImage
            {
                get => (byte[])this["ContextImage"];
                set => this["ContextImage"] = value;
            }

            public bool IsContextImageNull() => IsNull("ContextImage");

            public byte[] ContextThumbnailImage
            {
                get => (byte[])this["ContextThumbnailImage"];
                set => this["ContextThumbnailImage"] = value;
            }

            public bool IsContextThumbnailImageNull() => IsNull("ContextThumbnailImage");

            public bool HasValidWatermark
            {
                get => (bool)this["HasValidWatermark"];
                set => this["HasValidWatermark"] = value;
            }

            public bool IsHasValidWatermarkNull() => IsNull("HasValidWatermark");

            public int InventoryIndex
            {
                get => (int)this["InventoryIndex"];
                set => this["InventoryIndex"] = value;
            }

            public bool IsInventoryIndexNull() => IsNull("InventoryIndex");

            public bool IsEditedRead
            {
                get => (bool)this["IsEditedRead"];
                set => this["IsEditedRead"] = value;
            }

            public bool IsIsEditedReadNull() => IsNull("IsEditedRead");

            public bool IsHit
            {
                get => (bool)this["IsHit"];
                set => this["IsHit"] = value;
            }

            public bool IsIsHitNull() => IsNull("IsHit");

            public bool IsManualRead
            {
                get => (bool)this["IsManualRead"];
                set => this["IsManualRead"] = value;
            }

            public bool IsIsManualReadNull() => IsNull("IsManualRead");

            public bool IsProtected
            {
                get => (bool)this["IsProtected"];
                set => this["IsProtected"] = value;
            }

            public bool IsIsProtectedNull() => IsNull("IsProtected");

            public Guid LinkedReadId
            {
                get => (Guid)this["LinkedReadId"];
                set => this["LinkedReadId"] = value;
            }

            public bool IsLinkedReadIdNull() => IsNull("LinkedReadId");

            public Guid LotId
            {
                get => (Guid)this["LotId"];
                set => this["LotId"] = value;
            }

            public bool IsLotIdNull() => IsNull("LotId");

            public Guid LprCameraDeviceId
            {
                get => (Guid)this["LprCameraDeviceId"];
                set => this["LprCameraDeviceId"] = value;
            }

            public bool IsLprCameraDeviceIdNull() => IsNull("LprCameraDeviceId");

            public byte[] LprImage
            {
                get => (byte[])this["LprImage"];
                set => this["LprImage"] = value;
            }

            public bool IsLprImageNull() => IsNull("LprImage");

            public byte[] LprThumbnailImage
            {
                get => (byte[])this["LprThumbnailImage"];
                set => this["LprThumbnailImage"] = value;
            }

            public bool IsLprThumbnailImageNull() => IsNull("LprThumbnailImage");

            public byte[] OverviewOrTireImage
            {
                get => (byte[])this["OverviewOrTireImage"];
                set => this["OverviewOrTireImage"] = value;
            }

            public bool IsOverviewOrTireImageNull() => IsNull("OverviewOrTireImage");

            public byte[] OverviewOrTireThumbnailImage
            {
                get => (byte[])this["OverviewOrTireThumbnailImage"];
                set => this["OverviewOrTireThumbnailImage"] = value;
            }

            public bool IsOverviewOrTireThumbnailImageNull() => IsNull("OverviewOrTireThumbnailImage");

            public Guid PatrollerId
            {
                get => (Guid)this["PatrollerId"];
                set => this["PatrollerId"] = value;
            }

            public bool IsPatrollerIdNull() => IsNull("PatrollerId");

            public Guid PermitCategoryId
            {
                get => (Guid)this["PermitCategoryId"];
                set => this["PermitCategoryId"] = value;
            }

            public bool IsPermitCategoryIdNull() => IsNull("PermitCategoryId");

            public string Plate
            {
                get => (string)this["Plate"];
                set => this["Plate"] = value;
            }

            public bool IsPlateNull() => IsNull("Plate");

            public string PlateState
            {
                get => (string)this["PlateState"];
                set => this["PlateState"] = value;
            }

            public bool IsPlateStateNull() => IsNull("PlateState");

            public Guid ReadId
            {
                get => (Guid)this["ReadId"];
                set => this["ReadId"] = value;
            }

            public bool IsReadIdNull() => IsNull("ReadId");

            public string Street
            {
                get => (string)this["Street"];
                set => this["Street"] = value;
            }

            public bool IsStreetNull() => IsNull("Street");

            public DateTime TimestampUtc
            {
                get => (DateTime)this["TimestampUtc"];
                set => this["TimestampUtc"] = value;
            }

            public bool IsTimestampUtcNull() => IsNull("TimestampUtc");

            public Guid UnitId
            {
                get => (Guid)this["UnitId"];
                set => this["UnitId"] = value;
            }

            public bool IsUnitIdNull() => IsNull("UnitId");

            public Guid UserId
            {
                get => (Guid)this["UserId"];
                set => this["UserId"] = value;
            }

            public bool IsUserIdNull() => IsNull("UserId");

            public double X
            {
                get => (double)this["X"];
                set => this["X"] = value;
            }

            public bool IsXNull() => IsNull("X");

            public double Y
            {
                get => (double)this["Y"];
                set => this["Y"] = value;
            }

            public bool IsYNull() => IsNull("Y");

            public Guid ZoneId
            {
                get => (Guid)this["ZoneId"];
                set => this["ZoneId"] = value;
            }

            public bool IsZoneIdNull() => IsNull("ZoneId");

            /// <summary>A column the report adds to the query's table (null until then or when empty).</summary>
            public PlateRead PlateRead1
            {
                get => Table.Columns.Contains("PlateRead1") ? this["PlateRead1"] as PlateRead : null;
                set => this["PlateRead1"] = value;
            }
        }

        /// <summary>Rows of the ReadsHitsStatsPerRule query.</summary>
        public class ReadsHitsStatsPerRuleDataTable : DataTable
        {
            public ReadsHitsStatsPerRuleDataTable()
            {
                TableName = "ReadsHitsStatsPerRule";
                Columns.Add("RuleId", typeof(Guid));
                Columns.Add("NbReads", typeof(int));
                Columns.Add("NbHits", typeof(int));
                Columns.Add("NbHitsEnforced", typeof(int));
                Columns.Add("NbHitsNotEnforced", typeof(int));
                Columns.Add("NbHitsRejected", typeof(int));
            }

            public ReadsHitsStatsPerRuleRow this[int index] => (ReadsHitsStatsPerRuleRow)Rows[index];

            protected override Type GetRowType() => typeof(ReadsHitsStatsPerRuleRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ReadsHitsStatsPerRuleRow(builder);

            public DataColumn RuleIdColumn => Columns["RuleId"];

            public DataColumn NbReadsColumn => Columns["NbReads"];

            public DataColumn NbHitsColumn => Columns["NbHits"];

            public DataColumn NbHitsEnforcedColumn => Columns["NbHitsEnforced"];

            public DataColumn NbHitsNotEnforcedColumn => Columns["NbHitsNotEnforced"];

            public DataColumn NbHitsRejectedColumn => Columns["NbHitsRejected"];
        }

        public class ReadsHitsStatsPerRuleRow : DataRow
        {
            protected internal ReadsHitsStatsPerRuleRow(DataRowBuilder builder) : base(builder)
            {
            }

            public Guid RuleId
            {
                get => (Guid)this["RuleId"];
                set => this["RuleId"] = value;
            }

            public bool IsRuleIdNull() => IsNull("RuleId");

            public int NbReads
            {
                get => (int)this["NbReads"];
                set => this["NbReads"] = value;
            }

            public bool IsNbReadsNull() => IsNull("NbReads");

            public int NbHits
            {
                get => (int)this["NbHits"];
                set => this["NbHits"] = value;
            }

            public bool IsNbHitsNull() => IsNull("NbHits");

            public int NbHitsEnforced
            {
                get => (int)this["NbHitsEnforced"];
                set => this["NbHitsEnforced"] = value;
            }

            public bool IsNbHitsEnforcedNull() => IsNull("NbHitsEnforced");

            public int NbHitsNotEnforced
            {
                get => (int)this["NbHitsNotEnforced"];
                set => this["NbHitsNotEnforced"] = value;
            }

            public bool IsNbHitsNotEnforcedNull() => IsNull("NbHitsNotEnforced");

            public int NbHitsRejected
            {
                get => (int)this["NbHitsRejected"];
                set => this["NbHitsRejected"] = value;
            }

            public bool IsNbHitsRejectedNull() => IsNull("NbHitsRejected");
        }

        /// <summary>Rows of the ReadsHitsStatsPerDay query.</summary>
        public class ReadsHitsStatsPerDayDataTable : DataTable
        {
            public ReadsHitsStatsPerDayDataTable()
            {
                TableName = "ReadsHitsStatsPerDay";
                Columns.Add("Date", typeof(DateTime));
                Columns.Add("NbReads", typeof(int));
                Columns.Add("NbHits", typeof(int));
                Columns.Add("NbHitsEnforced", typeof(int));
                Columns.Add("NbHitsNotEnforced", typeof(int));
                Columns.Add("NbHitsRejected", typeof(int));
            }

            public ReadsHitsStatsPerDayRow this[int index] => (ReadsHitsStatsPerDayRow)Rows[index];

            protected override Type GetRowType() => typeof(ReadsHitsStatsPerDayRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ReadsHitsStatsPerDayRow(builder);
        }

        public class ReadsHitsStatsPerDayRow : DataRow
        {
            protected internal ReadsHitsStatsPerDayRow(DataRowBuilder builder) : base(builder)
            {
            }

            public DateTime Date
            {
                get => (DateTime)this["Date"];
                set => this["Date"] = value;
            }

            public bool IsDateNull() => IsNull("Date");

            public int NbReads
            {
                get => (int)this["NbReads"];
                set => this["NbReads"] = value;
            }

            public bool IsNbReadsNull() => IsNull("NbReads");

            public int NbHits
            {
                get => (int)this["NbHits"];
                set => this["NbHits"] = value;
            }

            public bool IsNbHitsNull() => IsNull("NbHits");

            public int NbHitsEnforced
            {
                get => (int)this["NbHitsEnforced"];
                set => this["NbHitsEnforced"] = value;
            }

            public bool IsNbHitsEnforcedNull() => IsNull("NbHitsEnforced");

            public int NbHitsNotEnforced
            {
                get => (int)this["NbHitsNotEnforced"];
                set => this["NbHitsNotEnforced"] = value;
            }

            public bool IsNbHitsNotEnforcedNull() => IsNull("NbHitsNotEnforced");

            public int NbHitsRejected
            {
                get => (int)this["NbHitsRejected"];
                set => this["NbHitsRejected"] = value;
            }

            public bool IsNbHitsRejectedNull() => IsNull("NbHitsRejected");
        }

        /// <summary>Rows of the ParkingZoneActivities query.</summary>
        public class ParkingZoneActivitiesDataTable : DataTable
        {
            public ParkingZoneActivitiesDataTable()
            {
                TableName = "ParkingZoneActivities";
                Columns.Add("EventType", typeof(int));
                Columns.Add("EventSubType", typeof(int));
            }

            public ParkingZoneActivitiesRow this[int index] => (ParkingZoneActivitiesRow)Rows[index];

            protected override Type GetRowType() => typeof(ParkingZoneActivitiesRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ParkingZoneActivitiesRow(builder);
        }

        public class ParkingZoneActivitiesRow : DataRow
        {
            protected internal ParkingZoneActivitiesRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int EventType
            {
                get => (int)this["EventType"];
                set => this["EventType"] = value;
            }

            public bool IsEventTypeNull() => IsNull("EventType");

            public int EventSubType
            {
                get => (int)this["EventSubType"];
                set => this["EventSubType"] = value;
            }

            public bool IsEventSubTypeNull() => IsNull("EventSubType");
        }

        /// <summary>Rows of the ParkingSessions query.</summary>
        public class ParkingSessionsDataTable : DataTable
        {
            public ParkingSessionsDataTable()
            {
                TableName = "ParkingSessions";
            }

            public ParkingSessionsRow this[int index] => (ParkingSessionsRow)Rows[index];

            protected override Type GetRowType() => typeof(ParkingSessionsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ParkingSessionsRow(builder);
        }

        public class ParkingSessionsRow : DataRow
        {
            protected internal ParkingSessionsRow(DataRowBuilder builder) : base(builder)
            {
            }
        }

        /// <summary>Rows of the PatrollerPositions query.</summary>
        public class PatrollerPositionsDataTable : DataTable
        {
            public PatrollerPositionsDataTable()
            {
                TableName = "PatrollerPositions";
                Columns.Add("PatrollerId", typeof(Guid));
                Columns.Add("TimestampUtc", typeof(DateTime));
                Columns.Add("X", typeof(double));
                Columns.Add("Y", typeof(double));
            }

            public PatrollerPositionsRow this[int index] => (PatrollerPositionsRow)Rows[index];

            protected override Type GetRowType() => typeof(PatrollerPositionsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PatrollerPositionsRow(builder);

            public DataColumn PatrollerIdColumn => Columns["PatrollerId"];

            public DataColumn TimestampUtcColumn => Columns["TimestampUtc"];

            public DataColumn XColumn => Columns["X"];

            public DataColumn YColumn => Columns["Y"];

            /// <summary>The columns, as a list taken now (columns may be renamed or added while it is walked).</summary>
            public System.Collections.Generic.IList<DataColumn> GetColumnsEnumerator() => new System.Collections.Generic.List<DataColumn>(System.Linq.Enumerable.Cast<DataColumn>(Columns));
        }

        public class PatrollerPositionsRow : DataRow
        {
            protected internal PatrollerPositionsRow(DataRowBuilder builder) : base(builder)
            {
            }
        }

        /// <summary>Rows of the LoginRecorderPerPatrollerReport query.</summary>
        public class LoginRecorderPerPatrollerReportDataTable : DataTable
        {
            public LoginRecorderPerPatrollerReportDataTable()
            {
                TableName = "LoginRecorderPerPatrollerReport";
                Columns.Add("UserId", typeof(Guid));
                Columns.Add("Date", typeof(DateTime));
                Columns.Add("Login", typeof(DateTime));
                Columns.Add("Logout", typeof(DateTime));
            }

            public LoginRecorderPerPatrollerReportRow this[int index] => (LoginRecorderPerPatrollerReportRow)Rows[index];

            protected override Type GetRowType() => typeof(LoginRecorderPerPatrollerReportRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new LoginRecorderPerPatrollerReportRow(builder);

            public DataColumn UserIdColumn => Columns["UserId"];

            public DataColumn DateColumn => Columns["Date"];

            public DataColumn LoginColumn => Columns["Login"];

            public DataColumn LogoutColumn => Columns["Logout"];
        }

        public class LoginRecorderPerPatrollerReportRow : DataRow
        {
            protected internal LoginRecorderPerPatrollerReportRow(DataRowBuilder builder) : base(builder)
            {
            }
        }

        /// <summary>The count row of a query run for its count only (the count in the first column).</summary>
        public class StatisticsDataTable : DataTable
        {
            public StatisticsDataTable()
            {
                TableName = "Statistics";
                Columns.Add("Count", typeof(int));
            }

            public int Count => Rows.Count;
        }

        /// <summary>Rows of the zone occupation query.</summary>
        public class ReportZoneOccupationDataTable : DataTable
        {
            public ReportZoneOccupationDataTable()
            {
                TableName = "ReportZoneOccupation";
                Columns.Add("ZoneId", typeof(Guid));
                Columns.Add("LotId", typeof(Guid));
                Columns.Add("ReadsCount", typeof(int));
                Columns.Add("FromDate", typeof(DateTime));
                Columns.Add("ToDate", typeof(DateTime));
                Columns.Add("Capacity", typeof(int));
                Columns.Add("OccupationPercent", typeof(double));
            }

            public DataColumn ZoneIdColumn => Columns["ZoneId"];

            public DataColumn LotIdColumn => Columns["LotId"];

            public DataColumn ReadsCountColumn => Columns["ReadsCount"];

            public DataColumn FromDateColumn => Columns["FromDate"];

            public DataColumn ToDateColumn => Columns["ToDate"];

            public DataColumn CapacityColumn => Columns["Capacity"];

            public DataColumn OccupationPercentColumn => Columns["OccupationPercent"];

            protected override Type GetRowType() => typeof(ReportZoneOccupationRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ReportZoneOccupationRow(builder);
        }

        public class ReportZoneOccupationRow : DataRow
        {
            protected internal ReportZoneOccupationRow(DataRowBuilder builder) : base(builder)
            {
            }

            public double OccupationPercent
            {
                get => (double)this["OccupationPercent"];
                set => this["OccupationPercent"] = value;
            }

            public bool IsOccupationPercentNull() => IsNull("OccupationPercent");
        }

        /// <summary>Rows of the daily usage query (one per patroller and day).</summary>
        public class ReportDailyUsageDataTable : DataTable
        {
            public ReportDailyUsageDataTable()
            {
                TableName = "ReportDailyUsage";
            }
        }

        public ReadsDataTable Reads => Tables["Reads"] as ReadsDataTable;

        public HitsDataTable Hits => Tables["Hits"] as HitsDataTable;

        public StatisticsDataTable Statistics => Tables["Statistics"] as StatisticsDataTable;

        public ReportZoneOccupationDataTable ReportZoneOccupation => Tables["ReportZoneOccupation"] as ReportZoneOccupationDataTable;

        public ReportDailyUsageDataTable ReportDailyUsage => Tables["ReportDailyUsage"] as ReportDailyUsageDataTable;

        public ReadsHitsStatsPerRuleDataTable ReadsHitsStatsPerRule => Tables["ReadsHitsStatsPerRule"] as ReadsHitsStatsPerRuleDataTable;

        public ReadsHitsStatsPerDayDataTable ReadsHitsStatsPerDay => Tables["ReadsHitsStatsPerDay"] as ReadsHitsStatsPerDayDataTable;

        public ParkingZoneActivitiesDataTable ParkingZoneActivities => Tables["ParkingZoneActivities"] as ParkingZoneActivitiesDataTable;

        public ParkingSessionsDataTable ParkingSessions => Tables["ParkingSessions"] as ParkingSessionsDataTable;

        public LoginRecorderPerPatrollerReportDataTable LoginRecorderPerPatrollerReport => Tables["LoginRecorderPerPatrollerReport"] as LoginRecorderPerPatrollerReportDataTable;
    }
}
