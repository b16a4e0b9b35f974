/*
 * Declares a disposable scheduler that schedules a logs folder move from an old path to a new one,
 * and a Web API restart. Each has an event named for its request.
 */
using System;
using TelroTo.Business.Events;
// ReSharper disable UnusedMemberInSuper.Global

namespace TelroTo.Business.Interfaces
{
    public interface ISettingSchedulerWrapper : IDisposable
    {
        event EventHandler<MoveLogsFolderEventArgs> MoveLogsFolderRequested;
        event EventHandler RestartWebApiRequested;
        
        void SetMoveLogsFolderSchedule(string oldLogsPath, string newLogsPath);
        void SetRestartWebApiSchedule();
    }
}
