using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.XmlBusinessObjects;
using Lantedor.Synergis.Common.BusinessObjects;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.XmlBusinessObjects.Role;
using Lantedor.VideoSurveillance.BusinessObjects;

namespace Lantedor.Archiver.Common
{
    /// <summary>
    /// Static class containing helper methods to work with the archiver role configuration.
    /// </summary>
    public static class ArchiverConfigHelper
    {
        private static readonly ILogger Logger = Diagnostics.Logging.Core.LogManager.Instance.GetClassLogger(typeof(ArchiverConfigHelper));

        /// <summary>
        /// Name of the backup directory to create.
        /// </summary>
        public const string DefaultBackupDirectoryName = "ArchiverBackupFolder";

        /// <summary>
        /// Builds the default xml drive group of an archiver.
        /// Returns the archiving drive and backup folder path on the supplied out paremeters.
        /// </summary>
        /// <param name="boServer">The bo server.</param>
        /// <param name="archivingDrive">The archiving drive.</param>
        /// <param name="backupFolderPath">The backup folder path.</param>
        public static XmlDriveGroup BuildDefaultXmlDriveGroup(IBOServer boServer, out XmlDrive archivingDrive, out string backupFolderPath)
        {
            List<XmlDrive> possibleDrives = new List<XmlDrive>();
            // The asynchronous call is ended right away, so this blocks until the drive list
            // arrives.
            IAsyncResult getDrivesAsyncResult = boServer.BeginGetDrives(null, null);
            IEnumerable<DriveItemInfo> drives;

            try
            {
                drives = boServer.EndGetDrives(getDrivesAsyncResult);
            }
            catch (Exception)
            {
                archivingDrive = null;
                backupFolderPath = null;
                return new XmlDriveGroup(XmlDriveGroup.DefaultDiskGroupId, XmlDriveGroup.DefaultDiskGroupName, new List<XmlDrive>(), null);
            }

            if (drives != null)
            {
                foreach (DriveItemInfo drive in drives)
                {
                    // Only fixed and network drives are offered; removable and optical drives are
                    // skipped.
                    if (drive.DriveType == System.IO.DriveType.Fixed || drive.DriveType == System.IO.DriveType.Network)
                    {
                        // The minimum free space scales with drive size; a 4 TB drive gives max(8
                        // GB, 2 GB) = 8 GB, stored in megabytes.
                        uint minDiskSpace = (uint)GetDefaultMinDiskSpace(FileSize.FromBytes((long)drive.TotalSize)).TotalMegs;
                        bool isLocal = drive.DriveType != System.IO.DriveType.Network;
                        XmlDrive xmlDrive = new XmlDrive(drive.Name, XmlDrive.DefaultDiskDirectory, minDiskSpace, isLocal, false);
                        possibleDrives.Add(xmlDrive);
                    }
                }
            }

            // Get the archiver defaults
            GetArchiverDefaultDrives(possibleDrives, out archivingDrive, out backupFolderPath);

            return new XmlDriveGroup(XmlDriveGroup.DefaultDiskGroupId, XmlDriveGroup.DefaultDiskGroupName, possibleDrives, null);
        }

        /// <summary>
        /// Initializes the agent to default values, based on the values known by the supplied server.
        /// </summary>
        /// <param name="agent">The agent.</param>
        /// <param name="boServer">The bo server.</param>
        /// <param name="defaultDatabaseConfiguration">The default database configuration.</param>
        /// <param name="databaseName">Name of the database.</param>
        public static void InitializeAgentToDefaultValues(IBOArchiverAgent agent, IBOServer boServer, IDatabaseConfiguration defaultDatabaseConfiguration = null, string databaseName = "Archiver")
        {
            XmlDrive archivingDrive;
            string backupFolderPath;
            XmlDriveGroup driveGroup = BuildDefaultXmlDriveGroup(boServer, out archivingDrive, out backupFolderPath);

            // Null when no candidate drive exists, so nothing is enabled then.
            if (archivingDrive != null)
            {
                archivingDrive.Enabled = true;
            }

            // The supplied configuration is cloned so the caller's object is not altered by the
            // database name set below.
            IDatabaseConfiguration dbConfig = defaultDatabaseConfiguration?.Clone() ?? new DatabaseConfigurationXml {DatabaseInstance = boServer.DefaultDatabaseServer};
            dbConfig.DatabaseName = databaseName;

            agent.SetDatabaseConfiguration(dbConfig);

            ArchiverAgentXml specificXmlConfig = new ArchiverAgentXml();
            specificXmlConfig.DriveGroups.Add(driveGroup);
            specificXmlConfig.NetworkPhysicalAddress = PhysicalAddress.None; //if mac address is not set default as broadcast
            if (backupFolderPath != null)
            {
                specificXmlConfig.ArchiveBackupPath = backupFolderPath;
            }

            List<int> boServerPorts;

            try
            {
                // If the server's ports cannot be read, an empty list is used and no conflict is
                // avoided.
                boServerPorts = boServer.GetListOfConfiguredPorts().ConvertAll(p => (int)p);
            }
            catch
            {
                boServerPorts = new List<int>();
            }


            //Avoid port conflict between the archiver and the Directory by checking the Directory configured port
            //Also, Media Gateway is maybe installed with the Directory on the same machine, so we should also check the port used by the Media Gateway.
            while (boServerPorts.Contains(specificXmlConfig.RtspPort)) specificXmlConfig.RtspPort++;
            while (boServerPorts.Contains(specificXmlConfig.RtspPortUnitControl)) specificXmlConfig.RtspPortUnitControl++;
            while (boServerPorts.Contains(specificXmlConfig.TelnetPort)) specificXmlConfig.TelnetPort++;

            var portRange = PortAllocator.FindFirstAvailablePortRange(boServerPorts, specificXmlConfig.DeviceEndPort - specificXmlConfig.DeviceStartPort + 1, specificXmlConfig.DeviceStartPort);

            if (portRange == null)
            {
                // With no preferred range free, the largest available range is taken; the cast to
                // a nullable type makes FirstOrDefault return null on an empty list.
                portRange = PortAllocator.FindAvailablePortRanges(boServerPorts).OrderByDescending(r => r.Size).Cast<PortRange?>().FirstOrDefault();
                if (portRange == null)
                {
                    // Log some info in case we need to know this in the future.
                    Logger.TraceWarning(new TraceEntry("No ports left for archiver")
                    {
                        DetailedMessage = string.Join(Environment.NewLine, boServerPorts)
                    });
                }
            }

            // Without a free range the device ports keep their defaults.
            if (portRange != null)
            {
                specificXmlConfig.DeviceStartPort = portRange.Value.Start;
                specificXmlConfig.DeviceEndPort = portRange.Value.End;
            }

            agent.Name = "Agent";
            agent.SpecificConfigXml = specificXmlConfig.Serialize();
            agent.SetServer(boServer.EntityGuid, string.Empty);
        }

        /// <summary>
        /// Gets the archiver default drives.
        /// </summary>
        public static void GetArchiverDefaultDrives(IEnumerable<XmlDrive> allDrives, out XmlDrive defaultArchivingDrive, out string defaultBackupPath)
        {
            // Materialized once, because the sequence is enumerated several times below.
            if (!(allDrives is ICollection))
            {
                allDrives = allDrives.ToList();
            }

            // The system drive is excluded, and local drives come before network drives, then in
            // alphabetical order.
            var localSortedDrives = allDrives
                .Where(drive => !drive.FilePath.Equals("c:\\", StringComparison.OrdinalIgnoreCase))
                .OrderBy(drive => drive.Local ? 0 : 1)
                .ThenBy(drive => drive.FilePath.ToLowerInvariant())
                .ToList();

            // Falls back to any drive, which may be C:\, when no other drive exists; stays null
            // when the list is empty.
            defaultArchivingDrive = localSortedDrives.FirstOrDefault() ?? allDrives.FirstOrDefault();
            // The backup goes on the second sorted drive so it sits apart from the archiving
            // drive; with only one drive both share it.
            XmlDrive firstDriveSecond = localSortedDrives.Skip(1).FirstOrDefault() ?? defaultArchivingDrive;

            defaultBackupPath = null;
            if (firstDriveSecond != null)
            {
                defaultBackupPath = Path.Combine(firstDriveSecond.FilePath, DefaultBackupDirectoryName);
            }
        }

        /// <summary>
        /// Associates an encoder with a drive group. Returns true only when driveGroups was
        /// changed, which tells the caller to save. Only the first group holding any of the
        /// possible GUIDs is considered.
        /// </summary>
        public static bool UpdateDiskGroupConfig(IList<string> driveGroups,
                                                 ICollection<Guid> possibleExistingGuids,
                                                 Guid guidToUseInAssociation,
                                                 bool overwriteExistingSettings,
                                                 bool useCustomSettings,
                                                 int retentionPeriod,
                                                 bool retentionEnabled,
                                                 bool addIfMissing)
        {
            int defaultDriveGroupIndex = -1;

            for (int index = 0; index < driveGroups.Count; index++)
            {
                // Groups that fail to deserialize are skipped, not treated as errors.
                XmlDriveGroup driveGroup = XmlDriveGroup.Deserialize(driveGroups[index]);

                // Make sure the deserialization worked
                if (driveGroup != null)
                {
                    // Keep track of the existance of the default drive group.
                    if (driveGroup.Id == XmlDriveGroup.DefaultDiskGroupId)
                    {
                        defaultDriveGroupIndex = index;
                    }

                    // Find if this camera is already associated to this disk group
                    XmlEncoderDiskInfo existingGuid = driveGroup.AssociatedCameras.FirstOrDefault(association => possibleExistingGuids.Contains(association.EncoderId));

                    if (existingGuid != null)
                    {
                        // A match on an older GUID is always re-pointed and saved, even without
                        // overwrite.
                        if (existingGuid.EncoderId == guidToUseInAssociation)
                        {
                            if (!overwriteExistingSettings)
                            {
                                // Already exist and not asked to overwrite - no save necessary
                                return false;
                            }
                            else
                            {
                                // The camera already exist in this disk group and we are asked to overwrite the existing settings
                                if (!existingGuid.UsesCustomSettings && !useCustomSettings)
                                {
                                    // Same setting, so nothing done
                                    return false;
                                }

                                if (existingGuid.RetentionPeriod == retentionPeriod && existingGuid.RetentionEnabled == retentionEnabled && existingGuid.UsesCustomSettings == useCustomSettings)
                                {
                                    // Same setting, so nothing done
                                    return false;
                                }
                            }
                        }

                        existingGuid.EncoderId = guidToUseInAssociation;

                        if (overwriteExistingSettings)
                        {
                            existingGuid.RetentionPeriod = retentionPeriod;
                            existingGuid.RetentionEnabled = retentionEnabled;
                            existingGuid.UsesCustomSettings = useCustomSettings;
                        }

                        // Role changed, save it
                        driveGroups[index] = driveGroup.Serialize();

                        return true;
                    }
                }
            }

            // A missing encoder is added only to the default group; with no default group nothing
            // is added and false is returned.
            if (defaultDriveGroupIndex != -1 && addIfMissing)
            {
                // No existing guid were found, so adding it
                XmlDriveGroup driveGroup = XmlDriveGroup.Deserialize(driveGroups[defaultDriveGroupIndex]);
                driveGroup.AssociatedCameras.Add(new XmlEncoderDiskInfo(guidToUseInAssociation, retentionEnabled, retentionPeriod, useCustomSettings));

                driveGroups[defaultDriveGroupIndex] = driveGroup.Serialize();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the default min disk space.
        /// </summary>
        /// <param name="totalDriveSpace">The total drive space.</param>
        public static FileSize GetDefaultMinDiskSpace(FileSize totalDriveSpace)
        {
            // Two gigabytes for each terabyte of total space, never below 2 GB.
            FileSize calculatedSpace = FileSize.FromGigs(2 * totalDriveSpace.TotalTera);
            FileSize defaultSpace = FileSize.FromGigs(2);

            return calculatedSpace > defaultSpace ? calculatedSpace : defaultSpace;
        }
    }
}
