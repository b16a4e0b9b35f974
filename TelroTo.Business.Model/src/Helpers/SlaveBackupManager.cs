/*
 * Keeps a one-time snapshot of the servers and workstations listed in master parameters, stored as
 * an XML file in the updater service's program data folder, and answers whether a workstation id
 * appears in it. Backup writes the file only when none exists yet, so the first snapshot is the
 * one kept. Backup does not fill memory; Load reads the file into _slaveBackupList once, and the
 * query methods read that copy under a shared lock. Until Load succeeds,
 * IsWorkstationPreviouslyEnrolled returns false and GetSlaveBackupList returns null. Errors while
 * writing, reading or checking the list are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Force.DeepCloner;
using TelroTo.Business.Model.Serialization.MasterGusParameters.V1;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Model.Helpers
{
    public class SlaveBackupManager : ISlaveBackupManager
    {
        /// <summary>
        /// Age limit in days, counted from GeneratedDate, after which the backup no longer counts
        /// as proof of enrollment; a list generated 61 days ago makes
        /// IsWorkstationPreviouslyEnrolled return false even for a listed id.
        /// </summary>
        private const int AutoEnrollmentGracePeriodDays = 60;

        private readonly ILoggerHelper _logger;
        private readonly IMappingHelper _mappingHelper;
        /// <summary>
        /// Guards _slaveBackupList only; the file reads and writes in Backup and Load run outside
        /// it.
        /// </summary>
        private readonly object _lock = new object();
        private readonly ISerializationManager _serializer;
        /// <summary>
        /// Stays null until Load succeeds; it is assigned only through LockSetSlaveList.
        /// </summary>
        private SlaveBackupList _slaveBackupList;

        public SlaveBackupManager(
            ILogHelperFactory logHelperFactory,
            IMappingHelper mappingHelper,
            ISerializationManager serializer)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(SlaveBackupManager));
            _mappingHelper = mappingHelper;
            _serializer = serializer;
        }

        public void Backup(Serialization.MasterGusParameters.V1.MasterGusParameters masterGusParameters)
        {
            // An existing file is never overwritten, so later calls keep the first list recorded
            // and its original GeneratedDate.
            if (File.Exists(GetSlaveBackupListFilePath()))
            {
                _logger.TraceInformation(CommonResources.STE_LOG_SLAVE_LIST_BACKUP_FILE_EXISTS);
                return;
            }

            try
            {
                // Missing lists are treated as empty, which still produces a file with empty
                // server and workstation lists.
                var servers = masterGusParameters.Servers ?? new List<Serialization.MasterGusParameters.V1.SlaveConfiguration>();
                var workstations = masterGusParameters.Workstations ?? new List<Serialization.MasterGusParameters.V1.SlaveConfiguration>();

                // GeneratedDate in UTC starts the grace period that
                // IsWorkstationPreviouslyEnrolled measures against UtcNow.
                var slaveBackupList = new SlaveBackupList
                {
                    GeneratedDate = DateTime.UtcNow,
                    Servers = new List<SlaveBackup>(),
                    Workstations = new List<SlaveBackup>()
                };

                foreach (var server in servers)
                {
                    // Null entries are skipped rather than stored.
                    if (server != null)
                    {
                        // UniqueIdentifier becomes Id, which is the value
                        // IsWorkstationPreviouslyEnrolled matches for workstations.
                        slaveBackupList.Servers.Add(new SlaveBackup
                        {
                            Id = server.UniqueIdentifier,
                            Address = server.Address,
                            Name = server.Identifier
                        });
                    }
                }

                foreach (var workstation in workstations)
                {
                    if (workstation != null)
                    {
                        slaveBackupList.Workstations.Add(new SlaveBackup
                        {
                            Id = workstation.UniqueIdentifier,
                            Address = workstation.Address,
                            Name = workstation.Identifier
                        });
                    }
                }

                // Converted to the V1 serialization shape so the file layout matches what Load
                // deserializes.
                var v1SlaveBackupList = _mappingHelper.Map<SlaveBackupList, TelroTo.Business.Model.Serialization.SlaveBackupList.V1.SlaveBackupList>(slaveBackupList);

                _serializer.SerializeToXml(v1SlaveBackupList, GetSlaveBackupListFilePath());
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_TO_BACKUP_SLAVE_LIST);
            }
        }

        public void Load()
        {
            // Only the loaded check takes the lock; the file read below runs outside it, and the
            // list is published through LockSetSlaveList.
            lock (_lock)
            {
                if (_slaveBackupList != null)
                {
                    _logger.TraceInformation(CommonResources.STE_LOG_SLAVE_LIST_BACKUP_ALREADY_LOADED);
                    return;
                }
            }

            // No file leaves _slaveBackupList null, so later queries return false or null.
            if (!File.Exists(GetSlaveBackupListFilePath()))
            {
                _logger.TraceInformation(CommonResources.STE_LOG_SLAVE_LIST_BACKUP_FILE_DOES_NOT_EXIST);
                return;
            }

            try
            {
                // A malformed file throws here; the catch logs it and the list stays unloaded.
                var v1SlaveBackupList = _serializer.DeserializeFromXml<TelroTo.Business.Model.Serialization.SlaveBackupList.V1.SlaveBackupList>(GetSlaveBackupListFilePath());
                
                var slaveBackupList = _mappingHelper.Map<TelroTo.Business.Model.Serialization.SlaveBackupList.V1.SlaveBackupList, SlaveBackupList>(v1SlaveBackupList);

                LockSetSlaveList(slaveBackupList);
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_TO_LOAD_SLAVE_LIST_BACKUP);
            }
        }

        public bool IsWorkstationPreviouslyEnrolled(string gusId)
        {
            try
            {
                // Blank ids are rejected before the lock is taken.
                if (string.IsNullOrWhiteSpace(gusId))
                {
                    _logger.TraceInformation(CommonResources.STE_LOG_INVALID_ID_SLAVE_LIST_BACKUP);
                    return false;
                }

                lock (_lock)
                {
                    if (_slaveBackupList == null)
                    {
                        return false;
                    }

                    // Example: a list generated 61 days ago gives TotalDays of about 61, which is
                    // over 60, so the result is false even when the id is listed.
                    if ((DateTime.UtcNow - _slaveBackupList.GeneratedDate).TotalDays > AutoEnrollmentGracePeriodDays)
                    {
                        _logger.TraceInformation(CommonResources.STE_LOG_SLAVE_LIST_BACKUP_AUTO_ENROLL_EXPIRED);
                        return false;
                    }

                    // Only workstations are searched, not servers, and the match ignores case; an
                    // entry with a null Id raises an exception that the catch below turns into
                    // false.
                    return _slaveBackupList.Workstations.Any(x => x.Id.Equals(gusId, StringComparison.InvariantCultureIgnoreCase));
                }
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_TO_VERIFY_SLAVE_LIST_BACKUP);
                return false;
            }
        }

        public SlaveBackupList GetSlaveBackupList()
        {
            lock (_lock)
            {
                // The deep copy lets callers change the returned list without affecting the cached
                // one; the result is null before a successful Load.
                return _slaveBackupList?.DeepClone();
            }
        }

        private string GetSlaveBackupListFilePath()
        {
            // Backup and Load both use this fixed file name, so they always address the same file.
            return Path.Combine(GlobalConstants.GetProgramDataFolderUpdaterService(), "EnrolledMachinesBackup.xml");
        }

        private void LockSetSlaveList(SlaveBackupList slaveBackupList)
        {
            lock (_lock)
            {
                // Assigned under the lock so readers holding _lock never see a partial update.
                _slaveBackupList = slaveBackupList;
            }
        }
    }
}
