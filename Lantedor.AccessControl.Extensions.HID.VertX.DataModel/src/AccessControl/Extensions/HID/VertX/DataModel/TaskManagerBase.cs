/*
 * Keeps a fixed catalogue of gateway tasks and turns a set of requested task restarts into an
 * ordered restart list, while derived classes do the actual restarting. A static constructor fills
 * the shared lookups once per process: by task, by executable name, and a list whose order is the
 * restart order. Callers pass a request set to RegisterTaskRestartRequest, which remembers it and
 * hands each task to a derived override. A derived CommitTaskRestarts can then use
 * GetOrderedRestartList, FilterFakeTasks and GetInclusiveListOfAllTasks to build what it restarts.
 * The pending set m_requestTaskRestarts is read and cleared under a lock on itself, and task
 * starts are announced through OnTaskStarted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.DeviceExtension;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    public abstract class TaskManagerBase
    {
        /// <summary>
        /// Describes one gateway task: its enum value, its startup script, the executable name that
        /// keys s_processNameLookup, a display name, and the tasks that come with it when it is
        /// restarted.
        /// </summary>
        protected class VertXTask
        {
            public string StartupScript { get; private set; }
            public string ExecutableName { get; private set; }
            public string FriendlyName { get; private set; }
            public GatewayTask Task { get; private set; }
            public IEnumerable<GatewayTask> DependantTasks => m_dependantTasks;

            /// <summary>
            /// A set, so registering the same task twice keeps one entry;
            /// GetInclusiveListOfAllTasks adds these alongside the owning task.
            /// </summary>
            private readonly HashSet<GatewayTask> m_dependantTasks = new HashSet<GatewayTask>();
            private readonly HashSet<GatewayTask> m_tasksToBeRestartedWithMe = new HashSet<GatewayTask>();

            public VertXTask(GatewayTask task, string startupScript, string executableName, string friendlyName)
            {
                Task = task;
                StartupScript = startupScript;
                ExecutableName = executableName;
                FriendlyName = friendlyName;
            }

            /// <summary>
            /// Makes the given task follow this one into the result of GetInclusiveListOfAllTasks;
            /// RS485_0 and RS485_1 both register Access this way.
            /// </summary>
            public void RegisterOptimizableTask(GatewayTask optimizableTask)
            {
                m_dependantTasks.Add(optimizableTask);
            }

            public void RegisterAlsoRestartedTask(GatewayTask optimizableTask)
            {
                m_dependantTasks.Add(optimizableTask);
            }

            /// <summary>
            /// Adds this task, then any tasks held in m_tasksToBeRestartedWithMe, to the caller's
            /// collection; when the target is a set, duplicates collapse.
            /// </summary>
            public void CopyTasksInto(ICollection<GatewayTask> tasksToBeRestarted)
            {
                tasksToBeRestarted.Add(Task);

                if (m_tasksToBeRestartedWithMe != null)
                {
                    foreach (var iter in m_tasksToBeRestartedWithMe)
                    {
                        tasksToBeRestarted.Add(iter);
                    }
                }
            }
        }

        /// <summary>
        /// While false, TraceDebug returns before the message generator is even called.
        /// </summary>
        private static bool s_traceDebugMessages = false;
        /// <summary>
        /// Static and shared by every instance; the static constructor fills it once and this class
        /// only reads it afterwards.
        /// </summary>
        protected static readonly Dictionary<GatewayTask, VertXTask> s_taskLookup = new Dictionary<GatewayTask, VertXTask>();
        protected static readonly List<VertXTask> s_orderedTaskList = new List<VertXTask>();
        /// <summary>
        /// Maps each ExecutableName back to its task, so a process name can be looked up as a task.
        /// </summary>
        protected static readonly Dictionary<string, VertXTask> s_processNameLookup = new Dictionary<string, VertXTask>();

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so every GatewayTask and every ExecutableName
        /// must be unique, or the type fails to initialise and every later use of the class throws.
        /// </summary>
        static TaskManagerBase()
        {
            s_taskLookup.Add(GatewayTask.EventLogger, new VertXTask(GatewayTask.EventLogger, "logger", "eventlogger", "Event Logger"));
            s_taskLookup.Add(GatewayTask.RS485_0, new VertXTask(GatewayTask.RS485_0, "rs4850", "rs485_0", "RS485 (Chain 0)"));
            s_taskLookup.Add(GatewayTask.RS485_1, new VertXTask(GatewayTask.RS485_1, "rs4851", "rs485_1", "RS485 (Chain 1)"));
            s_taskLookup.Add(GatewayTask.Identification, new VertXTask(GatewayTask.Identification, "ident", "identtask", "Identification"));
            s_taskLookup.Add(GatewayTask.IOLinkerTask, new VertXTask(GatewayTask.IOLinkerTask, "linker", "io_linker", "I/O Linker"));
            s_taskLookup.Add(GatewayTask.LocalIO, new VertXTask(GatewayTask.LocalIO, "local", "localio", "Local I/O"));
            s_taskLookup.Add(GatewayTask.Communication, new VertXTask(GatewayTask.Communication, "comm", "commtask", "Comms"));
            s_taskLookup.Add(GatewayTask.Access, new VertXTask(GatewayTask.Access, "access", "accesstask", "Access"));
            s_taskLookup.Add(GatewayTask.PostAccessProcessor, new VertXTask(GatewayTask.PostAccessProcessor, "pap", "pap", "Post-Access Processor"));
            s_taskLookup.Add(GatewayTask.Monitor, new VertXTask(GatewayTask.Monitor, "mon", "monitor", "Monitor"));

            s_taskLookup.Add(GatewayTask.Fake1, new VertXTask(GatewayTask.Fake1, "Fake1", "Fake1", "Fake1"));
            s_taskLookup.Add(GatewayTask.Fake2, new VertXTask(GatewayTask.Fake2, "Fake2", "Fake2", "Fake2"));
            s_taskLookup.Add(GatewayTask.Fake3, new VertXTask(GatewayTask.Fake3, "Fake3", "Fake3", "Fake3"));
            // The other tasks the configuration files and the synchronisation ask to restart are known under their own
            // names, so that their requests are taken; being in no restart order below, none of them is restarted.
            foreach (GatewayTask task in Enum.GetValues(typeof(GatewayTask)))
                if (!s_taskLookup.ContainsKey(task))
                    s_taskLookup.Add(task, new VertXTask(task, task.ToString(), task.ToString(), task.ToString()));

            // Restarting either RS485 chain pulls Access in through GetInclusiveListOfAllTasks.
            s_taskLookup[GatewayTask.RS485_0].RegisterOptimizableTask(GatewayTask.Access);
            s_taskLookup[GatewayTask.RS485_1].RegisterOptimizableTask(GatewayTask.Access);

            s_taskLookup[GatewayTask.Fake1].RegisterAlsoRestartedTask(GatewayTask.Access);
            s_taskLookup[GatewayTask.Fake1].RegisterAlsoRestartedTask(GatewayTask.Identification);

            // Runs after every enum value is registered, so each task, including the fall-back
            // ones named after the enum, can be found by executable name.
            foreach (var iter in s_taskLookup)
            {
                s_processNameLookup.Add(iter.Value.ExecutableName, iter.Value);
            }

            // The order of these additions is the order GetOrderedRestartList emits tasks in; a
            // task left out of this list is never emitted, even when requested.
            s_orderedTaskList.Add(s_taskLookup[GatewayTask.EventLogger]);
            s_orderedTaskList.Add(s_taskLookup[GatewayTask.RS485_0]);
            s_orderedTaskList.Add(s_taskLookup[GatewayTask.RS485_1]);
            s_orderedTaskList.Add(s_taskLookup[GatewayTask.Identification]);
            s_orderedTaskList.Add(s_taskLookup[GatewayTask.IOLinkerTask]);
            s_orderedTaskList.Add(s_taskLookup[GatewayTask.LocalIO]);

            // comm is restarted prior to access
            s_orderedTaskList.Add(s_taskLookup[GatewayTask.Communication]);
            s_orderedTaskList.Add(s_taskLookup[GatewayTask.Access]);
            s_orderedTaskList.Add(s_taskLookup[GatewayTask.PostAccessProcessor]);
            s_orderedTaskList.Add(s_taskLookup[GatewayTask.Monitor]);

            // The fake tasks come last; FilterFakeTasks and GetOrderedRestartList treat some of
            // them as markers rather than real processes.
            s_orderedTaskList.Add(s_taskLookup[GatewayTask.Fake1]);
            s_orderedTaskList.Add(s_taskLookup[GatewayTask.Fake2]);
            s_orderedTaskList.Add(s_taskLookup[GatewayTask.Fake3]);
        }

        /// <summary>
        /// Pending restart requests; read and cleared only while locked on this set itself.
        /// </summary>
        protected readonly HashSet<GatewayTask> m_requestTaskRestarts = new HashSet<GatewayTask>();

        protected readonly object m_lockCommit = new object();

        protected string m_ShortMac;

        protected ILogger m_logger;

        public abstract VertXApiBase VertxManager { get; set; }

        public OfflineSynchronizationInfo SynchronizationInfo { get; set; }

        protected readonly Version m_specialCaseV1000FirmwareVersion2_2_7_64 = new Version("2.2.7.64");

        public Version FirmwareVersion
        {
            get { return m_internalFirmwareVersion; }
            set { m_internalFirmwareVersion = value; }
        }
        /// <summary>
        /// Holds version 0.0 until a caller sets FirmwareVersion.
        /// </summary>
        protected Version m_internalFirmwareVersion = new Version();

        /// <summary>
        /// Null until BoardType is assigned; the property has no getter, so only derived code reads
        /// this.
        /// </summary>
        protected BoardType? m_unitType;
        public BoardType BoardType
        {
            set { m_unitType = value; }
        }

        /// <summary>
        /// Takes the same lock as GetOrderedRestartList, so it never sees the set halfway through
        /// being cleared.
        /// </summary>
        public bool IsTaskQueuedForRestart(GatewayTask task)
        {
            lock (m_requestTaskRestarts)
            {
                return m_requestTaskRestarts.Contains(task);
            }
        }

        /// <summary>
        /// The caller's own set, kept by reference; FilterFakeTasks removes Fake1 and Fake3 from
        /// it, so the caller sees those removals.
        /// </summary>
        protected ISet<GatewayTask> m_persistedOriginalTasks;

        /// <summary>Set when a restart of the IO linker was dropped because its blackout window covered it; cleared when one is let through.</summary>
        public bool IOLinkerRestartSkipped { get; protected set; }

        /// <summary>
        /// Stores the set before forwarding each task, so FilterFakeTasks must not run before the
        /// first call here, or m_persistedOriginalTasks is null. Iterates a ToArray snapshot, so
        /// the overload may change the set without breaking the loop.
        /// </summary>
        public void RegisterTaskRestartRequest(ISet<GatewayTask> tasksToBeRestarted)
        {
            m_persistedOriginalTasks = tasksToBeRestarted;
            foreach (var iter in tasksToBeRestarted.ToArray())
            {
                RegisterTaskRestartRequest(iter);
            }
        }

        protected abstract void RegisterTaskRestartRequest(GatewayTask task);

        /// <summary>
        /// Commits with a keep-alive callback that does nothing and discards whether RS485_0 was
        /// restarted.
        /// </summary>
        public bool CommitTaskRestarts()
        {
            var rs4850WasRestarted = false; // fake bool - we don't care about this in this context
            return CommitTaskRestarts(timeout => { }, out rs4850WasRestarted);
        }

        public abstract bool CommitTaskRestarts(Action<TimeSpan> keepAlive, out bool rs485_0WasRestarted);

        /// <summary>
        /// Removes Fake1 and Fake3 from both the working set and the persisted request, so each
        /// fires only once; Fake2 is left for GetOrderedRestartList. Example: {Fake1, Access}
        /// becomes {Access}, and the persisted set also loses Fake1.
        /// </summary>
        protected void FilterFakeTasks(ISet<GatewayTask> tasksToRestart)
        {
            if (tasksToRestart.Remove(GatewayTask.Fake1))
            {
                m_persistedOriginalTasks.Remove(GatewayTask.Fake1); // one time trigger
                TraceDebug(() => $"Removed fake task {GatewayTask.Fake1}.");
            }

            if (tasksToRestart.Remove(GatewayTask.Fake3))
            {
                m_persistedOriginalTasks.Remove(GatewayTask.Fake3); // one time trigger
                TraceDebug(() => $"Removed fake task {GatewayTask.Fake3}.");
            }
        }

        protected abstract void FilterUnNeededTaskRestart(ISet<GatewayTask> tasksToRestart);

        /// <summary>
        /// Walks s_orderedTaskList and keeps the requested tasks in that order, then empties the
        /// pending set. A requested Fake2 moves the I/O linker to the end and appends it even if it
        /// was not requested. Example: {Access, IOLinkerTask, Fake2, EventLogger} gives
        /// [EventLogger, Access, IOLinkerTask].
        /// </summary>
        protected List<GatewayTask> GetOrderedRestartList()
        {
            List<GatewayTask> orderedRestartList = new List<GatewayTask>();
            lock (m_requestTaskRestarts)
            {
                bool ioLinkerLastFlag = false;
                if (m_requestTaskRestarts.Contains(GatewayTask.Fake2))
                {
                    // remove fake task from list - the I/O linker is then added at the end instead
                    ioLinkerLastFlag = true;
                    m_requestTaskRestarts.Remove(GatewayTask.Fake2);
                }

                foreach (var iter in s_orderedTaskList)
                {
                    if (m_requestTaskRestarts.Contains(iter.Task) && (iter.Task != GatewayTask.IOLinkerTask || !ioLinkerLastFlag))
                    {
                        orderedRestartList.Add(iter.Task);
                    }
                }

                if (ioLinkerLastFlag)
                {
                    orderedRestartList.Add(GatewayTask.IOLinkerTask);
                }
                m_requestTaskRestarts.Clear();
            }
            return orderedRestartList;
        }

        protected abstract void Trace(string format, params object[] arguments);

        protected void PerformSanityChecks(ICollection<GatewayTask> optimizedRestartList)
        {
        }

        /// <summary>
        /// Adds each listed task and only its direct dependants, one level deep, into a set.
        /// Example: [RS485_0, RS485_1] gives {RS485_0, RS485_1, Access}, with Access once. The
        /// indexer throws KeyNotFoundException for any value the static constructor did not
        /// register; it registers every defined enum value.
        /// </summary>
        protected HashSet<GatewayTask> GetInclusiveListOfAllTasks(List<GatewayTask> optimizedRestartList)
        {
            HashSet<GatewayTask> tasksToBeRestarted = new HashSet<GatewayTask>();
            foreach (GatewayTask iter in optimizedRestartList)
            {
                VertXTask task = s_taskLookup[iter];
                tasksToBeRestarted.Add(iter);
                if (task.DependantTasks != null)
                {
                    foreach (var iter2 in task.DependantTasks)
                    {
                        tasksToBeRestarted.Add(iter2);
                    }
                }
            }

            return tasksToBeRestarted;
        }

        /// <summary>
        /// Takes a generator so the message is built only when debug tracing is on; an empty
        /// message is dropped.
        /// </summary>
        protected void TraceDebug(Func<string> traceGenerator)
        {
            if (!s_traceDebugMessages) return;

            string message = traceGenerator();

            if (message == string.Empty) return;

            Trace(message);
        }

        public event VoidDelegate<GatewayTask> OnTaskStarted;

        /// <summary>
        /// Copies the delegate so an unsubscribe between the check and the call cannot null it, and
        /// calls each subscriber in its own try, so one that throws is traced and the rest still
        /// run.
        /// </summary>
        protected void FireTaskStarted(GatewayTask task)
        {
            var handler = OnTaskStarted;
            if (handler != null)
            {
                foreach (VoidDelegate<GatewayTask> callback in handler.GetInvocationList())
                {
                    try
                    {
                        callback(task);
                    }
                    catch (Exception ex)
                    {
                        Trace(ex.ToString());
                    }
                }
            }
        }
    }
}
