/*
 * Declares maintenance control. A weekly schedule and an optional delay in hours can be set, read
 * back, refreshed, stopped or deleted. Maintenance can be started and completed for the master or
 * for listed slaves. Two events signal requested update checks and requested maintenance, and the
 * detected-updates flag is saved with a bool result.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model;
// ReSharper disable UnusedMemberInSuper.Global

namespace TelroTo.Business.Interfaces
{
    public interface IMaintenanceBusiness : IDisposable
    {
        event EventHandler CheckForUpdatesRequested;
        event EventHandler MaintenanceRequested;
        bool GetUpdatesDetectedForMaintenance();
        bool IsMaintenanceApplicableForSlave(string slaveUniqueIdentifier);
        bool SaveUpdatesDetectedForMaintenance(bool updatesDetectedForMaintenance);
        void UpdateMaintenanceSchedule(WeeklySchedule schedule);
        /// <summary>
        /// numberOfHours is nullable here, and GetMaintenanceDelay returns int? as well.
        /// </summary>
        void UpdateMaintenanceDelay(int? numberOfHours);
        void StartMaintenance();
        void CompleteMaintenance();
        /// <summary>
        /// Slaves are named by string identifiers, matching IsMaintenanceApplicableForSlave.
        /// </summary>
        void StartMaintenanceForSlaves(List<string> slaveIdentifiers);
        void StopMaintenanceSchedule();
        void DeleteUpdateSchedule();
        void RefreshMaintenanceSchedule();
        int? GetMaintenanceDelay();
        WeeklySchedule GetMaintenanceSchedule();
        bool IsMasterMaintenanceStarted();
    }
}
