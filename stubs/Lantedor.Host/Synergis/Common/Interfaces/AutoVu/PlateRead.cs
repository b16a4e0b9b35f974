// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.AutoVu.PlateRead (one licence-plate read with its images as shown in a report).
using System;
using System.Windows.Media;
using Lantedor.LicensePlateManagement.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.AutoVu
{
    public class PlateRead
    {
        public Guid Id { get; set; }

        public DateTime Timestamp { get; set; }

        /// <summary>The LPR camera that made the read.</summary>
        public Guid DeviceId { get; set; }

        /// <summary>The LPR unit (or patroller) of the camera.</summary>
        public Guid UnitId { get; set; }

        public ImageSource LprImage { get; set; }

        public ImageSource ContextImage { get; set; }

        public ImageSource OverviewOrTireImage { get; set; }

        public ImageSource LprImageFull { get; set; }

        public ImageSource ContextImageFull { get; set; }

        public ImageSource OverviewOrTireImageFull { get; set; }

        public WatermarkState Watermark { get; set; }

        public Guid SourceId { get; set; }

        public bool IsProtected { get; set; }

        public bool IsHit { get; set; }

        public Guid LotId { get; set; }

        public Plate Plate { get; set; }

        public Guid PatrollerId { get; set; }

        public Guid PermitCategoryId { get; set; }

        public Guid UserId { get; set; }

        public bool ManualRead { get; set; }

        public bool EditedRead { get; set; }

        public Guid ZoneId { get; set; }

        public Guid RuleId { get; set; }

        public string AttributesXml { get; set; }

        public int InventoryIndex { get; set; }

        public Guid LinkedReadId { get; set; }

        public Location Location { get; set; }

        public string StreetFrom { get; set; }

        public string StreetTo { get; set; }

        /// <summary>The kind of hit the read raised; none for a plain read.</summary>
        public HitType? HitType { get; set; }
    }
}
