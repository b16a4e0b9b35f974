// What the VertX drivers ask of a unit's configuration manager at connection and on the role's requests:
// the configuration read from the unit, door unlock schedules, diagnostics and the unit's folder.
using System;
using System.Collections.Generic;
using System.IO;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    public abstract partial class ConfigurationManagerBase : IDisposable
    {
        /// <summary>The unit's host channel is encrypted, as its communication settings file says.</summary>
        public bool IsEncrypted => CommCfgConfig.IsEncryptionEnabled;

        /// <summary>The unit holds more credentials than it could without its expansion card.</summary>
        public bool IsMakingUseOfExpansionCard =>
            ExpansionType != ExpansionType.None && DatabaseConfig != null
            && DatabaseConfig.CredentialCount > DatabaseConfigBase.CredentialsLimit(ExpansionType.None, VertXConfiguration.Config.UsePreIndexAndReloadDbCommands);

        /// <summary>An IO linker restart was dropped during its blackout window and is still due.</summary>
        public bool HasIOLinkerTaskRestartBeenSkipped => Extension?.VertXTaskManager?.IOLinkerRestartSkipped == true;

        /// <summary>Whether the unit's folder can be written (its files are cached and built there).</summary>
        public bool TestWriteAccess()
        {
            try
            {
                string probe = Path.Combine(TempFolder, Path.GetRandomFileName());
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                OnTrace("No write access to the unit's folder: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads the unit's configuration files: the list of files first, then the host and communication settings, then
        /// the others; the first one that can't be read gives the enrolment error.
        /// </summary>
        public VertXManualEnrollmentErrors RetrieveConfiguration(VoidDelegate<bool, int, string[]> progressCallback)
        {
            if (!FileLocationManager.RetrieveConfig())
                return VertXManualEnrollmentErrors.VERTXERROR_CFGFILEUNRETRIEVABLE;
            if (!CommHostsConfig.RetrieveConfig())
                return VertXManualEnrollmentErrors.VERTXERROR_COMMHOSTSUNRETRIEVABLE;
            if (!CommCfgConfig.RetrieveConfig())
                return VertXManualEnrollmentErrors.VERTXERROR_COMMCFGUNRETRIEVABLE;

            foreach (ConfigurationFileBase file in new ConfigurationFileBase[]
                     {
                         InternalIdConfig, NetConfig, OwnerAccessManager, KeyPadFileConfig, AccessGroupConfig, DoorGroupConfig,
                         InterfaceBoardConfig, ReadersConfig, ElevatorConfig, IOLinkerConfig,
                     })
            {
                progressCallback?.Invoke(false, 0, new[] { file.Filename });
                if (!file.Skip && !file.RetrieveConfig())
                {
                    OnTrace($"Configuration file {file.Filename} could not be read");
                    return VertXManualEnrollmentErrors.VERTXERROR_FAILEDRETRIEVECONFIG;
                }
            }

            return VertXManualEnrollmentErrors.None;
        }

        /// <summary>
        /// Puts the unlock schedules of a door's lock in the unit's schedules and IO linker rules and sends both; the
        /// callback is told whether they were sent.
        /// </summary>
        public void SetAutoUnlockSchedule(IDatastoreProxy proxy, VoidDelegate<IOutputExtension, bool> callback, List<Guid> coverages,
            List<Guid> exceptionCoverages, IDoorAutoUnlockOverride autoUnlockOverride, OutputExtension output)
        {
            var descriptor = (OutputDescriptor)output.Descriptor;
            SendUnlockSchedules(callback, output, () =>
            {
                IEnumerable<uint> scheduleIds = ScheduleConfig.RegisterDoorAutoUnlockSchedule(proxy, coverages ?? new List<Guid>(),
                    exceptionCoverages ?? new List<Guid>(), autoUnlockOverride, descriptor.UniqueID);
                IOLinkerConfig.SetAutoUnlock(descriptor, scheduleIds, proxy, Extension.UnitGuid ?? Guid.Empty);
            });
        }

        /// <summary>Takes a door's lock out of the unit's unlock schedules and sends the schedules and rules.</summary>
        public void ClearUnlockSchedule(VoidDelegate<IOutputExtension, bool> callback, OutputExtension output)
        {
            SendUnlockSchedules(callback, output, () =>
            {
                ScheduleConfig.UnregisterSchedule(ScheduleDescriptions.ScheduleOwner.DoorUnlockSchedule, ((OutputDescriptor)output.Descriptor).UniqueID);
                IOLinkerConfig.ClearDoorUnlockSchedules();
            });
        }

        private void SendUnlockSchedules(VoidDelegate<IOutputExtension, bool> callback, OutputExtension output, Action change)
        {
            bool sent;
            try
            {
                lock (IOLinkerModificationLock)
                {
                    change();
                    var tasks = new HashSet<GatewayTask>();
                    TimeZoneInfo timeZone = (Extension.ProxyUnit as ISupportTimeZone)?.TimeZone ?? TimeZoneInfo.Local;
                    sent = ScheduleConfig.SaveConfig(timeZone, tasks, out _) && IOLinkerConfig.SaveConfig(tasks);
                    Extension.VertXTaskManager.RegisterTaskRestartRequest(tasks);
                    sent &= Extension.VertXTaskManager.CommitTaskRestarts();
                    AutoUnlockFinalizationNeeded = !sent;
                }
            }
            catch (Exception e)
            {
                OnTrace("Unlock schedules could not be sent: " + e.Message);
                sent = false;
            }

            callback?.Invoke(output, sent);
        }

        /// <summary>
        /// Keeps, for a card the unit could not decode, its raw bits as the unit reads them beside the unit's card formats
        /// and card sets, in the diagnostic folder.
        /// </summary>
        public void DumpDiagnosticFiles(string directory, string rawCard)
        {
            File.WriteAllText(Path.Combine(directory, "RawCard.txt"), rawCard ?? string.Empty);
            foreach (ConfigurationFile file in new[] { ConfigurationFile.Fmts, ConfigurationFile.CardSets })
            {
                var location = FileLocationManager[file];
                string path = location == null || !location.IsValid ? null : GetFileBypassingCache(location.Folder, location.FileName);
                if (path != null && File.Exists(path))
                {
                    File.Copy(path, Path.Combine(directory, location.FileName), true);
                }
            }
        }

        /// <summary>Releases the unit's schedules.</summary>
        public virtual void Dispose()
        {
            ScheduleConfig.Dispose();
        }
    }
}
