/*
 * Declares a disposable scheduler wrapper with the same two events as IMaintenanceBusiness. Unlike
 * that interface, DelayMaintenance takes a non-nullable number of hours.
 */
using System;
using TelroTo.Business.Model;
// ReSharper disable UnusedMemberInSuper.Global

namespace TelroTo.Business.Interfaces
{
    public interface IMaintenanceSchedulerWrapper : IDisposable
    {
        event EventHandler CheckForUpdatesRequested;
        event EventHandler MaintenanceRequested;
        void DelayMaintenance(int numberOfHours);
        void SetMaintenanceSchedule(WeeklySchedule schedule);
        void StopMaintenanceScheduler();
    }
}
