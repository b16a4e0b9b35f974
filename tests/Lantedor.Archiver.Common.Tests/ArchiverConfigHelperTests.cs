/*
 * Checks ArchiverConfigHelper's defaults for disk groups, archive drives and minimum free space,
 * working on serialized XmlDriveGroup strings and XmlDrive lists built in each test. Group updates
 * rewrite the list of strings in place and report through their return value whether anything
 * changed.
 */
using System;
using System.Collections.Generic;
using Lantedor.VideoSurveillance.BusinessObjects;
using Xunit;

namespace Lantedor.Archiver.Common.Tests
{
    public class ArchiverConfigHelperTests
    {
        [Fact]
        public void CameraIsAddedToTheDefaultGroupThenRepointedFromItsOldGuid()
        {
            var other = new XmlDriveGroup(Guid.NewGuid(), "Other", new List<XmlDrive>(), null);
            var groups = new List<string> { other.Serialize(), new XmlDriveGroup(XmlDriveGroup.DefaultDiskGroupId, XmlDriveGroup.DefaultDiskGroupName, new List<XmlDrive>(), null).Serialize() };
            Guid oldGuid = Guid.NewGuid(), newGuid = Guid.NewGuid();

            // The camera is in no group, so addIfMissing puts it in the default group at groups[1]
            // and reports a change; the same call again finds nothing to change and returns false.
            Assert.True(ArchiverConfigHelper.UpdateDiskGroupConfig(groups, new[] { oldGuid }, oldGuid, false, false, 30, true, addIfMissing: true));
            Assert.False(ArchiverConfigHelper.UpdateDiskGroupConfig(groups, new[] { oldGuid }, oldGuid, false, false, 30, true, addIfMissing: true));
            // Passing both Guids with newGuid as the current one repoints the old association; the
            // test expects the retention of 30 from the first call to stay, not the 10 passed
            // here.
            Assert.True(ArchiverConfigHelper.UpdateDiskGroupConfig(groups, new[] { oldGuid, newGuid }, newGuid, false, false, 10, false, addIfMissing: true));

            var association = Assert.Single(XmlDriveGroup.Deserialize(groups[1]).AssociatedCameras);
            Assert.Equal(newGuid, association.EncoderId);
            Assert.Equal(30, association.RetentionPeriod);
            // The other group never receives the camera.
            Assert.Empty(XmlDriveGroup.Deserialize(groups[0]).AssociatedCameras);
        }

        [Fact]
        public void ArchivingGoesOnTheFirstLocalNonSystemDriveAndBackupOnTheNext()
        {
            // Archiving must skip c:\ and take e:\, while backup takes z:\ with
            // DefaultBackupDirectoryName appended.
            var drives = new[] { new XmlDrive("c:\\", "VideoArchives", 0, true, false), new XmlDrive("z:\\", "VideoArchives", 0, false, false), new XmlDrive("e:\\", "VideoArchives", 0, true, false) };

            ArchiverConfigHelper.GetArchiverDefaultDrives(drives, out var archiving, out var backup);

            Assert.Equal("e:\\", archiving.FilePath);
            Assert.Equal(System.IO.Path.Combine("z:\\", ArchiverConfigHelper.DefaultBackupDirectoryName), backup);
        }

        [Fact]
        public void MinimumFreeSpaceIsTwoGigsPerTeraNeverBelowTwoGigs()
        {
            // 4 TB at 2 GB per TB gives 8 GB, 8192 MB; 0.5 TB would give 1 GB, which is raised to
            // the 2 GB floor, 2048 MB.
            Assert.Equal(8 * 1024, ArchiverConfigHelper.GetDefaultMinDiskSpace(FileSizeOfTera(4)).TotalMegs);
            Assert.Equal(2 * 1024, ArchiverConfigHelper.GetDefaultMinDiskSpace(FileSizeOfTera(0.5)).TotalMegs);
        }

        /// <summary>
        /// The product is computed in double before the cast, so it does not overflow int
        /// arithmetic; 4 TB comes to 4398046511104 bytes.
        /// </summary>
        private static Lantedor.Synergis.Common.BusinessObjects.FileSize FileSizeOfTera(double tera)
            => Lantedor.Synergis.Common.BusinessObjects.FileSize.FromBytes((long)(tera * 1024 * 1024 * 1024 * 1024));
    }
}
