using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.Sentinel.DeviceExtension.VertX.Api;
using Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers;

using dbSyncType = Lantedor.Synergis.Common.Enumerations.OfflineSynchronizationOperationType;

namespace Lantedor.Sentinel.DeviceExtension.VertX
{
  /// <summary>
  /// Manages the restart of the VertX tasks.
  /// </summary>
  public class TaskManager : TaskManagerBase
  {
    #region Fields
    readonly ICommunicationClient m_communicationClient;

    ///<summary>
    /// Short mac address (i.e 00-06-8E-BE-58-B0)
    /// </summary>
    readonly string m_shortMacAddress;

    VertXApiWrapper m_vertxManager;
    #endregion Fields

    #region Properties
    /// <summary>Sets the <see cref="VertXApiBase"/> of this object. </summary>
    public override VertXApiBase VertxManager
    {
      get
      {
        return m_vertxManager;
      }

      set
      {
        // The wrapper can be set only once. Later assignments, and null, are ignored, and a value
        // that is not a VertXApiWrapper throws InvalidCastException on the cast.
        if(m_vertxManager == null &&
           value != null)
        {

          m_vertxManager = (VertXApiWrapper)value;
        }
      }
    }
    #endregion Properties

    #region Internal Methods

    #region Constructors

    /// <summary>
    /// Constructs TaskManger which manages the restarting of VertX processes.
    /// </summary>
    /// <param name="shortMacAddress">Short mac address (i.e 00-06-8E-BE-58-B0)</param>
    /// <param name="communicationClient">communication client to use for communicating with the VertX unit</param>
    /// <exception cref="System.ArgumentNullException">Raised if communication client is not set and it is required for the specified tasks.</exception>
    public TaskManager(string shortMacAddress,
                       ICommunicationClient communicationClient)
    {
      if(communicationClient == null)
      {
        throw new ArgumentNullException("communicationClient cannot be null");
      }

      m_communicationClient = communicationClient;
      m_shortMacAddress = shortMacAddress;
    }
    #endregion Constructors

    /// <summary>
    /// <see cref="TaskManagerBase.RegisterTaskRestartRequest(Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.GatewayTask)"/>
    /// </summary>
    /// <param name="task">
    /// <see cref="TaskManagerBase.RegisterTaskRestartRequest(Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.GatewayTask)"/>
    /// </param>
    protected override void RegisterTaskRestartRequest(GatewayTask task)
    {
      // Locks the pending set so that requests registered from other threads do not interleave
      // while a request is expanded into its dependent tasks.
      lock(m_requestTaskRestarts)
      {
        //special case for V1000 RS485 (add RS485-1 to list of persisted tasks as well)
        if((task == GatewayTask.RS485_0 || task == GatewayTask.RS485_1) && m_unitType == BoardType.V1000)
        {
          m_persistedOriginalTasks.Add(GatewayTask.RS485_0);
          m_persistedOriginalTasks.Add(GatewayTask.RS485_1);

          //replace RS485-0, RS485-1, or RS485-0-1.  We always replace all V1000 RS485 tasks.  IOLinker handles RS485-0 and RS485-1 separately
          m_requestTaskRestarts.Add(GatewayTask.RS485_0);
          m_requestTaskRestarts.Add(GatewayTask.RS485_1);
        }

        // Adds the tasks linked to this one in the lookup table. The target is a set, so tasks
        // requested more than once are restarted only once.
        TaskManagerBase.s_taskLookup[task].CopyTasksInto(m_requestTaskRestarts);
      }
    }

    /// <summary>
    /// <see cref="TaskManagerBase.CommitTaskRestarts(Action{TimeSpan}, out bool)" />
    ///</summary>
    ///<param name="keepAlive">Delegate used to retain work task of the caller or to notify caller that work is progressing.</param>
    ///<param name="rs485_0WasRestarted"> <see cref="TaskManagerBase.CommitTaskRestarts(Action{TimeSpan}, out bool)"/> </param>
    ///<returns>
    /// <see cref="TaskManagerBase.CommitTaskRestarts(Action{TimeSpan}, out bool)" />
    ///</returns>
    public override bool CommitTaskRestarts(Action<TimeSpan> keepAlive, out bool rs485_0WasRestarted)
    {
      // Renews the caller's five-minute lease before each step that may block on the device.
      keepAlive(TimeSpan.FromMinutes(5));

      //check if the rs485_0 process is restarted
      rs485_0WasRestarted = false;

      bool useVertxAPI = UseVertxAPIToRestartTasks();

      //Remove all tasks from list that are not required or can be combined.
      FilterUnNeededTaskRestart(m_requestTaskRestarts);
      
      //Get an ordered list that handles dependencies between some tasks.
      List<GatewayTask> orderedRestartList = GetOrderedRestartList();

      PerformSanityChecks(orderedRestartList);

      //No tasks requested, so just return success.
      if(!orderedRestartList.Any())
      {
        return true;
      }

      //Get complete list of tasks because we will need to include ALL tasks as part of the process ID (and task name) scan.
      var listOfAllTasksForProcessId = GetInclusiveListOfAllTasks(orderedRestartList);

      // Serialises commits so that two restart runs never interleave their shell commands or
      // process-ID scans.
      lock(m_lockCommit)
      {
        // Only the shell path needs the shell connection, so reconnection is skipped when the API
        // is used.
        if(m_communicationClient.IsConnected == false && useVertxAPI == false)
        {
          keepAlive(TimeSpan.FromMinutes(5));
          //not connected so reconnect
          m_communicationClient.Reconnect();
        }

        //Search process id table for all tasks in this list so that
        //we'll have the old process ID listed so we can ensure new PID's were obtained as a result of a restart
        var orignalPidList =
          useVertxAPI ?
            new Dictionary<GatewayTask, IEnumerable<int>>() :
            GetProcessId(listOfAllTasksForProcessId, useVertxAPI);

        TraceDebug(() =>
                   {
                     // Builds a list like "A, B, " and trims the last ", " to give "A, B". An
                     // empty list gives "None".
                     string tasks = orderedRestartList.Aggregate(
                       String.Empty,
                       (a, c) => a + String.Format("{0}, ",
                                                   c),
                       a => a == String.Empty ? "None" : a.Substring(0,
                                                                     a.Length - 2));
                     return String.Format("Performing VertX tasks commit restarting tasks: {0}",
                                          tasks);
                   });

        //restart the processes in orderly manner
        bool restartSuccess = true;
        foreach(GatewayTask task in orderedRestartList)
        {
          keepAlive(TimeSpan.FromMinutes(5));

          VertXTask vertxTask = TaskManagerBase.s_taskLookup[task];
          Trace("Restarting {0} task",
                new object[]
                {
                  vertxTask.FriendlyName
                });

          // Only ERTReader falls back to the shell while the API is in use. Every other task goes
          // through the API.
          if(useVertxAPI && task != GatewayTask.ERTReader)  //ERTReader is not supported by VertX API so always use shell to restart
          {
            if(task == GatewayTask.RS485_0)
            {
              rs485_0WasRestarted = true;
            }

            int errorCode = 0;
            Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api.VertXApiBase.RestartTaskResult restartTaskResult =
              VertxManager.RestartTask(
                task,
                out errorCode);

            // Any result other than Accepted marks the whole commit as failed, but the remaining
            // tasks are still restarted.
            if(restartTaskResult != VertXApiBase.RestartTaskResult.Accepted)
            {
              // The restart task failed.
              Trace("ERROR Task {0} could not be restarted.  RestartTask returned: {1}, with error code: {2}.",
                    task,
                    restartTaskResult,
                    errorCode);
              restartSuccess = false;
            }
            else
            {
              //Restart request accepted so remove from the list.
              m_persistedOriginalTasks.Remove(task);
              FireTaskStarted(task);
            }
          }
          else
          {
            keepAlive(TimeSpan.FromMinutes(5));

            //Newer firmware restarts the RS485 task using S89rs4850.
            if((task == GatewayTask.RS485_0) && (m_internalFirmwareVersion >= m_specialCaseV1000FirmwareVersion2_2_7_64))
            {
              String processGroup = "S89rs4850";
              string unUsed;
              m_communicationClient.SendCommandWithResponse(String.Format("/etc/init.d/{0} restart",
                                                                          processGroup),
                                                            out unUsed);
            }
            else
            {
              string unUsed;
              m_communicationClient.SendCommandWithResponse(String.Format("/etc/init.d/{0} restart",
                                                                          vertxTask.StartupScript),
                                                            out unUsed);
            }
          }
        }

        // Renews the lease before the PID wait, which can take up to about two minutes.
        keepAlive(TimeSpan.FromMinutes(5));

        // On the shell path, success depends only on the PID comparison. The shell command
        // responses are ignored.
        if(useVertxAPI == false)
        {
          //check that the new tasks were restarted as well.
          return WaitForAllTasksRestarted(listOfAllTasksForProcessId,
                                          orignalPidList);
        }
        else
        {
          //The Vertx API handles the detection of a process restart.
          return restartSuccess;
        }
      }
    }
    #endregion Internal Methods

    #region Protected Methods

    /// <summary>
    /// Check the if the VertX API should be used to restart tasks.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if the VertX API should be used to restart tasks. <c>false</c> if must use the alternative method because it is not available.
    /// </returns>
    protected bool UseVertxAPIToRestartTasks()
    {
      // The configuration switch overrides everything. When it is off, the shell is used even if
      // the API is connected.
      if(VertXConfiguration.Config.UseVertxApiToRestartTasks == false)
      {
        return false;
      }

      return ((VertxManager != null) &&
              (VertxManager.IsConnected));
    }

    /// <summary>
    /// <see cref="TaskManagerBase.FilterUnNeededTaskRestart(ISet{GatewayTask})"/>
    /// </summary>
    /// <param name="tasksToRestart">
    /// <see cref="TaskManagerBase.FilterUnNeededTaskRestart(ISet{GatewayTask})"/>
    /// </param>
    protected override void FilterUnNeededTaskRestart(ISet<GatewayTask> tasksToRestart)
    {
      // Without the API, RS485-0 is dropped for an EH400 or for a board of unknown type.
      if(!UseVertxAPIToRestartTasks() &&
         (!m_unitType.HasValue || m_unitType == BoardType.EH400))
      {
        if(tasksToRestart.Remove(GatewayTask.RS485_0))
        {
          m_persistedOriginalTasks.Remove(GatewayTask.RS485_0);

          TraceDebug(() => String.Format("Removed task {0} because EH400 doesn't support it.",
                                         GatewayTask.RS485_0));
        }
      }

      // RS485-1 is dropped on every board except the V1000, including a board of unknown type.
      if(m_unitType != BoardType.V1000 &&
         tasksToRestart.Remove(GatewayTask.RS485_1))
      {
        m_persistedOriginalTasks.Remove(GatewayTask.RS485_1);

        TraceDebug(() => String.Format("Removed task {0} because it is only supported by V1000.",
                                       GatewayTask.RS485_1));
      }

      bool haveBadgeDbPreIndexRequested = tasksToRestart.Contains(GatewayTask.DbPreIndexRequested);
      bool haveBadgeDbPreIndex = tasksToRestart.Contains(GatewayTask.DbPreIndex);

      if(haveBadgeDbPreIndexRequested)
      {
        // When a pre-index is requested and the sync is not a delta sync, the downloader restart
        // is dropped. DbIndex is dropped too unless DbPreIndex is also queued.
        if(!(SynchronizationInfo != null &&
           SynchronizationInfo.SynchronizationType == dbSyncType.DeltaSync))
        {
          if(tasksToRestart.Remove(GatewayTask.DbDownloader))
          {
            m_persistedOriginalTasks.Remove(GatewayTask.DbDownloader);
            TraceDebug(() => String.Format("Removed task {0} because db pre-index is requested.",
                                           GatewayTask.DbDownloader));
          }

          if(!haveBadgeDbPreIndex)
          {
            if(tasksToRestart.Remove(GatewayTask.DbIndex))
            {
              m_persistedOriginalTasks.Remove(GatewayTask.DbIndex);
              TraceDebug(() => String.Format("Removed task {0} because db pre-index is requested.",
                                             GatewayTask.DbIndex));
            }
          }
        }
      }

      //remove or add any fake tasks (process names not related to actual background processes)
      //Used to detect when computer time is changed - whenever this task restarts, it indicates
      //that the clock is being changed, if a restart has been requested, the changetimerestart task
      //will be added to this list, otherwise it will be removed.
      FilterFakeTasks(m_requestTaskRestarts);

      //Handle blackout requested for IOLink restart
      if((VertXConfiguration.Config.IsIOLinkerRestartBlackoutInCoverage(m_shortMacAddress)) &&
         (tasksToRestart.Remove(GatewayTask.IOLinker)))
      {
        m_persistedOriginalTasks.Remove(GatewayTask.IOLinker);
        IOLinkerRestartSkipped = true;
        TraceDebug(() => String.Format("Removed task {0} because blackout coverage is in effect for the restart of this task.",
                                       GatewayTask.IOLinker));
      }
      else if(tasksToRestart.Contains(GatewayTask.IOLinker))
      {
        IOLinkerRestartSkipped = false;
      }
    }

    /// <summary>
    /// Returns the process ids for a list of tasks.
    /// </summary>
    /// <param name="tasks">Tasks to search for</param>
    /// <param name="useVertxAPI">If true then the VertxAPI is to be used.</param>
    /// <returns>A dictionary of task => [PIDS]</returns>
    protected IDictionary<GatewayTask, IEnumerable<int>> GetProcessId(IEnumerable<GatewayTask> tasks,
                                                                      bool useVertxAPI)
    {
      Dictionary<GatewayTask, IEnumerable<int>> tasksProcessId = new Dictionary<GatewayTask, IEnumerable<int>>();

      // The API path never scans PIDs, so it gets an empty map.
      if(useVertxAPI)
      {
        return tasksProcessId;
      }

      //Get the new process id for this task
      string processList;
      m_communicationClient.SendCommandWithResponse("ps",
                                                    out processList);

      //Find a process in the process list that matches the name of the background process.
      //We set the multiline flag so that the caret operator ('^') works like it would at a command prompt.
      MatchCollection matches = Regex.Matches(processList,
                                              @"^\s*(\d+)\s+(\D\S+)\s*(\d*)\s*(\w+)\s*(.*)",
                                              RegexOptions.Multiline);

      StringBuilder taskExecutableNames = new StringBuilder();
      foreach(GatewayTask task in tasks)
      {
        // Joins the executable names with '|' so that a single regex alternation matches any of
        // them.
        if(taskExecutableNames.Length > 0)
        {
          taskExecutableNames.AppendFormat("|{0}",
                                           TaskManagerBase.s_taskLookup[task].ExecutableName);
        }
        else
        {
          taskExecutableNames.Append(TaskManagerBase.s_taskLookup[task].ExecutableName);
        }
      }

      foreach(Match match in matches)
      {
        // Only the first name matched on a row counts. The matched text must also be an exact key
        // in the process-name lookup, or the row is skipped.
        Match found = Regex.Match(match.Groups[5].Value,
                                  taskExecutableNames.ToString(),
                                  RegexOptions.Singleline);

        if(found.Success)
        {
          int pid = int.Parse(match.Groups[1].Value);

          if(TaskManagerBase.s_processNameLookup.ContainsKey(found.Value))
          {
            GatewayTask task = TaskManagerBase.s_processNameLookup[found.Value].Task;
            // A task may run as several processes, so each task maps to a list of every PID found
            // for it.
            if(!tasksProcessId.ContainsKey(task))
            {
              tasksProcessId.Add(task,
                                 new List<int>());
            }

            ((List<int>)tasksProcessId[task]).Add(pid);
          }
        }
      }

      return tasksProcessId;
    }

    /// <summary>
    /// Waits until tasks are restarted and traces any errors and returns status of restart.
    /// </summary>
    /// <param name="listOfAllTasksForProcessId">List of all task names since each rordinary process needs to be informed of any newly started processes not limited to just the ones requested.</param>
    /// <param name="orignalPidList">List of original process id's before restart</param>
    /// <returns>True if all tasks requested were restarted properly</returns>
    protected bool WaitForAllTasksRestarted(HashSet<GatewayTask> listOfAllTasksForProcessId,
                                            IDictionary<GatewayTask, IEnumerable<int>> orignalPidList)
    {
      bool success = false;
      // 120 attempts with a one-second sleep after each failure gives about two minutes, plus the
      // time each ps call takes.
      int attemptCount = 120;
      IDictionary<GatewayTask, IEnumerable<int>> newPidList = null;
      do
      {
        newPidList = GetProcessId(listOfAllTasksForProcessId,
                                  false);

        // If fewer tasks are found than before the restarts, some processes have not come back
        // yet, so this pass fails.
        if(orignalPidList.Count <= newPidList.Count)
        {
          success = true;

          foreach(GatewayTask task in listOfAllTasksForProcessId)
          {
            // Tasks absent from the new scan are not checked here. Only the count comparison above
            // covers them.
            if(newPidList.ContainsKey(task))
            {
              //if task is not yet started then none of the Pid's will match so don't bother checking them
              if(newPidList[task].Count() == 0)
              {
                success = false;
                break;
              }

              //Only match against those we know were originally started and requested to be restarted.
              //Some are background or persistent tasks and the PID won't change.
              //In the case of the process not being originally running we cannot check to see if they exist.
              if(orignalPidList.ContainsKey(task))
              {
                // The process list for this object contains at least one process Id that
                // Does not match the new list returned by the device.
                if(orignalPidList[task].Intersect(newPidList[task]).Count() > 0)
                {
                  success = false;
                  break;
                }

                //Remove any already restarted.
                m_persistedOriginalTasks.Remove(task);
              }
            }
          }
        }

        if(!success)
        {
          attemptCount = attemptCount - 1;
          System.Threading.Thread.Sleep(1000);
        }
      } while(!success && attemptCount > 0);

      StringBuilder sb = new StringBuilder();

      if(success)
      {
        sb.AppendLine("All tasks restarted successfully");

        //Fire task started.
        sb.AppendLine("NEW PID     TASK");
        foreach(KeyValuePair<GatewayTask, IEnumerable<int>> process in newPidList)
        {
          // Fires for every task found in the last scan, including tasks that were only scanned
          // and not requested.
          FireTaskStarted(process.Key);

          if(TaskManagerBase.s_taskLookup.ContainsKey(process.Key))
          {
            VertXTask vertxTask = TaskManagerBase.s_taskLookup[process.Key];

            foreach(int pid in process.Value)
            {
              sb.AppendLine(String.Format("{0,10}  {1}",
                                          pid.ToString(),
                                          vertxTask.FriendlyName));
            }
          }
        }
      }
      else
      {
        sb.AppendLine("One or more tasks failed to restart properly:");

        // A task counts as failed if it vanished from the scan, was found with no PIDs, or still
        // shares a PID with the original list.
        HashSet<GatewayTask> failedList = new HashSet<GatewayTask>(orignalPidList.Keys.Except(newPidList.Keys));

        foreach(GatewayTask task in orignalPidList.Keys)
        {
          if(newPidList.ContainsKey(task))
          {
            if(newPidList[task].Count() == 0)
            {
              failedList.Add(task);
            }
            else if(orignalPidList[task].Intersect(newPidList[task]).Count() > 0)
            {
              failedList.Add(task);
            }
          }
        }

        foreach(GatewayTask task in failedList)
        {
          if(TaskManagerBase.s_taskLookup.ContainsKey(task))
          {
            VertXTask vertxTask = TaskManagerBase.s_taskLookup[task];
            sb.AppendLine(String.Format("{0}",
                                        vertxTask.FriendlyName));
          }
        }
      }

      Trace(sb.ToString());

      return success;
    }

    /// <summary>
    /// Send information to a devices log.
    /// </summary>
    /// <param name="format">One or more complex format <see href="http://msdn2.microsoft.com/en-us/library/txafckwd.aspx"/></param>
    /// <param name="arguments">An array of arguments to substitute into the format.</param>
    protected override void Trace(string format,
                                  params object[] arguments)
    {
      StringBuilder sb = new StringBuilder();
      // The format string is formatted even when there are no arguments, so any literal braces in
      // it must be doubled.
      sb.AppendFormat(format,
                      arguments);

      ExtensionManager.Instance.Trace(m_shortMacAddress,
                                      sb.ToString());

    }

    #endregion Protected Methods
  }
}
