/*
 * Statistics for one agent, carried in ArchiverStatsReport.ArchiverStats. The record links an
 * Agent to counts of cameras, disk usage averages, receive, write and network rates, and nested
 * DiskGroup entries. A second group of nullable counters, sizes and timestamps follows.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class ArchiverStat
    {
        public Agent Agent { get; set; }
        public int ActiveCameras { get; set; }
        public int ArchivingCameras { get; set; }
        public long AverageDiskUsagePerDay { get; set; }
        public long AverageDiskUsagePerCameraDay { get; set; }
        /// <summary>
        /// ArchivingSpan and EstimatedRemainingRecordingSpan are plain strings, and no format is
        /// parsed or enforced here.
        /// </summary>
        public string ArchivingSpan { get; set; }
        public double ArchiverReceivingRate { get; set; }
        public double ArchiverWritingRate { get; set; }
        public double ComputerNetworkTrafficIn { get; set; }
        public double ComputerNetworkTrafficOut { get; set; }
        public int WorstCaseBandwidthKbitSec { get; set; }
        public string EstimatedRemainingRecordingSpan { get; set; }
        /// <summary>
        /// This is a sequence despite the singular name, and it stays null until it is assigned.
        /// </summary>
        public IEnumerable<DiskGroup> DiskGroup { get; set; }

        /// <summary>
        /// From here on the members are nullable, so null means the value was not supplied, which
        /// is different from a reported zero.
        /// </summary>
        public string ProcessRunningTimeFromStartup { get; set; }
        public long? PhysicalMemoryAllocatedInBytes { get; set; }
        public long? PeakPhysicalMemoryAllocatedInBytes { get; set; }
        public int? TotalQueueFullCountLast24Hrs { get; set; }
        /// <summary>
        /// This is an int?, so its largest value is 2,147,483,647 bytes, the same range as the
        /// CloudArchivesBacklogSizeInBytes member below.
        /// </summary>
        public int? TotalFrameHolderSizeInBytes { get; set; }
        public int? TotalFramesInFrameHoldersCount { get; set; }
        public int? TotalRecordingProblemCountLast24Hrs { get; set; }
        public int? TotalRecordingStateChangeCountLast24Hrs { get; set; }
        public int? TotalFrameContainerErrorCountLast24Hrs { get; set; }
        public int? TotalDeviceNotRunningCountLast24Hrs { get; set; }
        public int? TotalMotionCountLast24Hrs { get; set; }
        public int? SetConfigCountLast24Hrs { get; set; }
        public int? OmnicastEventCountLast24Hrs { get; set; }

        public int? FilesDeletedOnDiskFullCountLast24Hrs { get; set; }
        public int? FilesDeletedOnExpirationCountLast24Hrs { get; set; }
        public int? PacketsLostCountLast24Hrs { get; set; }
        public int? PacketsLostEventCountLast24Hrs { get; set; }
        public DateTime? DateTimeOfLastDbQueueDelay { get; set; }

        public int? CloudArchivesBacklogFilesCount { get; set; }
        public int? CloudArchivesBacklogSizeInBytes { get; set; }
        public DateTime? CloudArchivesBacklogOldestFileStartTime { get; set; }
        public int? CloudArchivesUploadSpeedInBytesPerSecond { get; set; }
        public DateTime? CloudArchivesUploadSpeedStartTime { get; set; }
        public DateTime? CloudArchivesUploadSpeedEndTime { get; set; }

    }
}
