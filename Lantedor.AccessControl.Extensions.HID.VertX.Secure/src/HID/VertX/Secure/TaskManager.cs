/*
 * Restarts gateway tasks on a VertX unit in two steps. RegisterTaskRestartRequest adds requested
 * tasks, and the tasks each one pulls in, to a shared request set. CommitTaskRestarts then filters
 * that set by board type, configuration, sync state and IO linker blackout, orders it and restarts
 * each task through the VertX API wrapper. m_persistedOriginalTasks tracks the same tasks; an
 * entry is removed when its task is filtered out or restarted successfully. VertxManager must be
 * set before a commit that has tasks to restart, because its RestartTask is called directly.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure
{
    using Common.Enumerations;
    using DataModel;
    using DataModel.Api;
    using DataModel.Device_Configuration;
    using Lantedor.Diagnostics.Logging;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FSICommunicationClient = Extensions.HID.VertX.Interfaces.FS.ICommunicationClient;
    using SynchronizationType = Lantedor.Synergis.Common.Enumerations.OfflineSynchronizationOperationType;

    internal class TaskManager : TaskManagerBase
    {
        /// <summary>
        /// Set only once, through the VertxManager setter.
        /// </summary>
        private Api.VertXApiWrapper m_vertxManager;

        /// <summary>
        /// Required by the constructor, which throws if it is null.
        /// </summary>
        private FSICommunicationClient m_communicationClient;

        public override VertXApiBase VertxManager
        {
            get
            {
                return m_vertxManager;
            }

            set
            {
                // Null values are ignored, and so is any assignment after the first. A non-null
                // value of another VertXApiBase type throws InvalidCastException at the cast.
                if (m_vertxManager == null && value != null)
                {
                    m_vertxManager = (Api.VertXApiWrapper)value;
                }
            }
        }

        public TaskManager(string shortMac, ILogger logger, FSICommunicationClient communicationClient)
        {
            if (communicationClient == null)
            {
                throw new ArgumentNullException("communicationClient cannot be null");
            }

            m_ShortMac = shortMac;
            m_logger = logger;
            m_communicationClient = communicationClient;
        }

        protected override void RegisterTaskRestartRequest(GatewayTask task)
        {
            // Locks the request set itself, so registrations from different threads add to it one
            // at a time.
            lock (m_requestTaskRestarts)
            {
                // On an EH400, a request for either RS485 task queues and persists both of them.
                // For example, asking for RS485_1 also restarts RS485_0.
                if (task == GatewayTask.RS485_0 || task == GatewayTask.RS485_1)
                {
                    if (m_unitType == BoardType.EH400)
                    {
                        //Force the UI to wait until the restart completes. If the sync is prioritized, we have to wait to see if the sync success or fail
                        //so we can't force the UI to wait over the sync. Second, this is because the EH400 bug.
                        m_persistedOriginalTasks.Add(GatewayTask.RS485_0);
                        m_persistedOriginalTasks.Add(GatewayTask.RS485_1);

                        m_requestTaskRestarts.Add(GatewayTask.RS485_0);
                        m_requestTaskRestarts.Add(GatewayTask.RS485_1);
                    }

                    //Force the IO Linkers to be restarted after the request of rs485_0 because rs485_0 is used by the IO linker.
                    if (task == GatewayTask.IOLinkers && m_unitType == BoardType.V1000)
                    {
                        m_persistedOriginalTasks.Add(GatewayTask.RS485_0);

                        m_requestTaskRestarts.Add(GatewayTask.RS485_0);
                    }
                }

                // After the board-specific additions, the task's lookup entry copies the tasks it
                // needs into the request set. Because the request set is a set, tasks that are
                // already queued are not added twice.
                VertXTask task2 = s_taskLookup[task];
                task2.CopyTasksInto(m_requestTaskRestarts);
            }
        }

        public override bool CommitTaskRestarts(Action<TimeSpan> keepAlive, out bool rs485_0WasRestarted)
        {
            // The five-minute keepAlive is renewed here, before each task and after the loop, so
            // the caller's timeout spans a long sequence of restarts.
            keepAlive(TimeSpan.FromMinutes(5));

            rs485_0WasRestarted = false;
            // Filtering runs before ordering, so tasks that are removed here are never ordered or
            // restarted.
            FilterUnNeededTaskRestart(m_requestTaskRestarts);

            List<GatewayTask> orderedRestartList = GetOrderedRestartList();
            PerformSanityChecks(orderedRestartList);

            // If there is nothing to restart, we don't need to do anything special in the task manager.
            if (!orderedRestartList.Any())
            {
                // With nothing to restart, this returns success without taking the commit lock or
                // calling the API.
                return true;
            }
            GetInclusiveListOfAllTasks(orderedRestartList);

            lock (m_lockCommit)
            {
                // The aggregate joins the tasks with ", " and trims the trailing separator. For
                // example, [A, B] builds "A, B, " and becomes "A, B".
                TraceDebug(() => string.Format("Performing VertX tasks commit restarting tasks: {0}",
                    orderedRestartList.Aggregate(string.Empty, (a, c) => a + string.Format("{0}, ", c), a => a == string.Empty ? "None" : a.Substring(0, a.Length - 2))));

                bool suceeded = true;

                foreach (var task in orderedRestartList)
                {
                    keepAlive(TimeSpan.FromMinutes(5));
                    VertXTask vertxTask = s_taskLookup[task];

                    Trace("Restarting {0} task", vertxTask.FriendlyName);

                    // Task 98 is a legacy task that is never requested from the unit.
                    if (0x62 == (int)task)
                    {
                        continue;
                    }

                    // The flag is set before the restart call, so it is true even if restarting
                    // RS485_0 fails.
                    if (task == GatewayTask.RS485_0)
                    {
                        rs485_0WasRestarted = true;
                    }

                    int resultError;
                    var result = VertxManager.RestartTask(task, out resultError);

                    // A failed task stays in m_persistedOriginalTasks, and no started event is
                    // fired for it.
                    if (result != VertXApiBase.RestartTaskResult.Restarted)
                    {
                        Trace("ERROR Task {0} could not be restarted.  RestartTask returned: {1}, with error code: {2}.", task, result, resultError);
                        //keep going, trying to restart them all.
                        suceeded = false;
                        continue;
                    }

                    m_persistedOriginalTasks.Remove(task);
                    FireTaskStarted(task);
                }

                keepAlive(TimeSpan.FromMinutes(5));
                // True only if every task that was attempted restarted. The skipped legacy task
                // does not count as an attempt.
                return suceeded;
            }
        }

        /// <summary>
        /// Pure method. Should not have side-effects.
        /// </summary>
        protected bool UseVertxAPIToRestartTasks()
        {
            // The API path needs both the configuration flag and a connected manager.
            if (!VertXConfiguration.Config.UseVertxApiToRestartTasks)
            {
                return false;
            }
            return VertxManager != null && VertxManager.IsConnected;
        }

        protected override void FilterUnNeededTaskRestart(ISet<GatewayTask> tasksToRestart)
        {
            // An unknown board type is treated like a V1000 here, so RS485_0 is dropped unless the
            // API path is available.
            if (!UseVertxAPIToRestartTasks() && (!m_unitType.HasValue || m_unitType == BoardType.V1000))
            {
                if (tasksToRestart.Remove(GatewayTask.RS485_0))
                {
                    m_persistedOriginalTasks.Remove(GatewayTask.RS485_0);
                    TraceDebug(() => string.Format("Removed task {0} because EH400 doesn't support it.", GatewayTask.RS485_0));
                }
            }

            // RS485_1 is kept only when the board is known to be an EH400; an unknown board type
            // loses it as well.
            if (m_unitType != BoardType.EH400)
            {
                if (tasksToRestart.Remove(GatewayTask.RS485_1))
                {
                    m_persistedOriginalTasks.Remove(GatewayTask.RS485_1);
                    TraceDebug(() => string.Format("Removed task {0} because it is only supported by V1000.", GatewayTask.RS485_1));
                }
            }

            bool hasDBPreIndex = tasksToRestart.Contains(GatewayTask.DBPreIndex);
            bool hasEverythingNoDownload = tasksToRestart.Contains(GatewayTask.EverythingNoDownload);

            if (hasDBPreIndex)
            {
                // A missing SynchronizationInfo is handled the same way as a sync that is not
                // Normal.
                if (SynchronizationInfo == null || SynchronizationInfo.SynchronizationType != SynchronizationType.Normal)
                {
                    // If priority sync, we need to wait for the sync to be completed to decided what to do with the database.
                    // This is for better performance.
                    if (tasksToRestart.Remove(GatewayTask.DatabaseRebuild))
                    {
                        m_persistedOriginalTasks.Remove(GatewayTask.DatabaseRebuild);

                        TraceDebug(() => string.Format("Removed task {0} because db pre-index is requested.",
                            GatewayTask.DatabaseRebuild));
                    }

                    // Everything is kept when EverythingNoDownload is also in the request.
                    if (!hasEverythingNoDownload && tasksToRestart.Remove(GatewayTask.Everything))
                    {
                        m_persistedOriginalTasks.Remove(GatewayTask.Everything);

                        TraceDebug(() => string.Format("Removed task {0} because db pre-index is requested.",
                            GatewayTask.Everything));
                    }
                }
            }

            FilterFakeTasks(m_requestTaskRestarts);

            // Blackout coverage is looked up by this unit's short MAC.
            if (VertXConfiguration.Config.IsIOLinkerRestartBlackoutInCoverage(m_ShortMac))
            {
                if (tasksToRestart.Remove(GatewayTask.IOLinkers))
                {
                    m_persistedOriginalTasks.Remove(GatewayTask.IOLinkers);
                    TraceDebug(() => string.Format(
                        "Removed task {0} because blackout coverage is in effect for the restart of this task.",
                        GatewayTask.IOLinkers));
                }
            }
        }

        protected override void Trace(string format, params object[] arguments)
        {
            // Every Trace call in this class is logged at debug level.
            m_logger.TraceDebug(format, arguments);
        }
    }
}
