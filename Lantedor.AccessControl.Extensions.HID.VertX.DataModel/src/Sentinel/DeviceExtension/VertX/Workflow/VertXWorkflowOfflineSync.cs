/*
 * Runs one offline synchronization of a controller unit. Run holds the config manager's IOLinker
 * lock and the caller's enter/leave block for the whole run. Inside, it checks the unit and
 * connection, sets a sync-in-progress flag file, and runs a processing phase that yields a model,
 * EEPROM updates and tasks to restart. A communicating phase then sends these, with the requests
 * queued through QueueRequest. Errors accumulate in a list exposed as Errors. Each failure is
 * traced, written to a temp file and rethrown, and the flag file is removed only after success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Lantedor.AccessControl.Common.Tools;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Sentinel.DeviceExtension.VertX.Workflow;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using VertX;

namespace Lantedor.Sentinel.DeviceExtension.VertX.Workflow
{
    public class VertXWorkflowOfflineSync : IProcessingRequests, global::VertX.Synchronization.ICommunicatingRequests
    {
        protected readonly ConfigurationManagerBase m_oConfigManager;
        protected readonly ExtensionBase m_oExtension;
        private readonly IDatastoreProxy m_oProxy;
        private readonly OfflineSynchronizationInfo m_oSynchronizationInfo;
        /// <summary>
        /// One flag per Requests value, indexed by the value cast to int; this relies on every
        /// value lying between 0 and the value count minus one.
        /// </summary>
        private readonly bool[] m_arrRequests;
        /// <summary>
        /// Null until Run creates a fresh list, so Errors returns null before the first run.
        /// </summary>
        private List<string> m_lstErrors;
        /// <summary>
        /// Set only by the communicating phase's SaveDatabaseFailed event and never reset.
        /// </summary>
        private bool m_saveDatabaseRequestFailed;

        private readonly IAccessControlDataModel m_dataModel;

        public int CredentialCount => m_oConfigManager.DatabaseConfig.CredentialCount;
        public List<KeyValuePair<string, int>> AvailableMemory { get; set; }
        public List<string> Errors => m_lstErrors;
        public bool SaveDatabaseRequestFailed { get { return m_saveDatabaseRequestFailed; } }
        public bool ForceIOLinkerRestart { get; set; }

        /// <summary>
        /// Raised with the current UTC time when processing starts and again just before
        /// communication begins.
        /// </summary>
        public event Action<DateTime> Processing;
        public event Action<DateTime> Communicating;

        //--------------------------------------------------------------
        private TaskManagerBase VertXTaskManager { get { return m_oExtension.VertXTaskManager; } }
        //--------------------------------------------------------------
        public VertXWorkflowOfflineSync(OfflineSynchronizationInfo oSyncInfo, ConfigurationManagerBase oConfigManager, IDatastoreProxy oProxy, IAccessControlDataModel dataModel, ExtensionBase oExtension)
        {
            m_dataModel = dataModel;
            m_oSynchronizationInfo = oSyncInfo;
            m_oConfigManager = oConfigManager;
            m_oProxy = oProxy;
            m_oExtension = oExtension;
            m_arrRequests = new bool[Enum.GetValues(typeof(Requests)).Length];
        }
        //--------------------------------------------------------------
        private void FireProcessing()
        {
            if (Processing != null)
                Processing(DateTime.UtcNow);

        }
        //--------------------------------------------------------------
        private void FireCommunicating()
        {
            if (Communicating != null)
                Communicating(DateTime.UtcNow);
        }

        /// <summary>
        /// Probably some problem at startup
        /// </summary>
        private void OnStarted(out bool previousSyncCompleted)
        {
            // Stays false when the flag file already exists, meaning an earlier sync never reached
            // its cleanup; the file is then left in place.
            previousSyncCompleted = false;
            try
            {
                string strFlagFileName = m_oConfigManager.SyncInProgressFilename;
                if (File.Exists(strFlagFileName))//make sure at startup verify there is not unfinished presync. It would have been deleted if completed successfully
                    return;//triggers notification: "Previous Sync not completed successfully..."
                // Set before the file is created, so a failure to create it is only traced and
                // still reports true.
                previousSyncCompleted = true;
                // Creates an empty marker and closes it at once; Run deletes it only after a fully
                // successful sync.
                using (FileStream fs = File.Create(strFlagFileName))
                { }
            }
            catch (Exception ex)
            {
                Trace("Failed to create sync in progress file. " + ex);
            }
        }

        /// <summary>
        /// Hook for derived classes, called inside the lock before enter; OnEnd runs in the
        /// outermost finally even when the sync fails.
        /// </summary>
        protected virtual void OnStart()
        {
        }

        protected virtual void OnEnd()
        {
        }
        /// <summary>
        /// Main routine of the sync
        /// </summary>
        /// <param name="enter">delegate to block changes on the arrival of new events</param>
        /// <param name="leave">delegate to release the block changes on the arrival of new events</param>
        /// <param name="requestTime">Request time is of PKI saving for the revoked credentials</param>
        /// <param name="keepAlive">used to handle task timeouts due to the synchronousness of engine commands</param>
        //--------------------------------------------------------------
        public void Run(Action enter, System.Action leave, DateTime requestTime, Action<TimeSpan> keepAlive)
        {
            TimerProvider oTimerProvider = new TimerProvider(m_oConfigManager);
            // Each keepAlive call extends the caller's task timeout by this interval before the
            // next potentially long step.
            TimeSpan interval = TimeSpan.FromMinutes(5);
            FireProcessing();
            Trace(string.Format("Offline synchronization: Start within Thread {0}", Thread.CurrentThread.ManagedThreadId));
            Trace(string.Format("SynchronizationType: {0}", m_oSynchronizationInfo.SynchronizationType));
            bool success = false;
            // The whole sync runs under this lock, so it is serialized with any other code that
            // holds IOLinkerModificationLock.
            lock (m_oConfigManager.IOLinkerModificationLock)
            {
                try
                {
                    keepAlive(interval);
                    OnStart();

                    // Important. Don't remove this. Or at least keep the keep alive interval longer than the maximum db request timeout
                    keepAlive(interval);

                    try
                    {
                        // enter is inside the try whose finally calls leave, so leave runs even if
                        // enter itself throws.
                        enter();
                        // A new list for each run, so Errors reflects only the latest run; the
                        // processing phase appends to it directly.
                        m_lstErrors = new List<string>();
                        try
                        {
                            IBOAccessControlUnit boUnit = m_oProxy.EntityManager.GetEntity<IBOAccessControlUnit>(m_oSynchronizationInfo.UnitGuid);

                            // A missing unit becomes an OfflineSyncException, which the first
                            // catch below records and rethrows.
                            if (boUnit == null)
                                throw new OfflineSyncException(Resources.TLanguage.GetString(1681));

                            // Returning here leaves success false, so the finally traces false and
                            // does no backup; the flag file is not touched because OnStarted has
                            // not run yet.
                            if (boUnit.OfflineSyncMode == OfflineSynchronizationMode.Manual && VertXConfiguration.Config.NeverSyncWhenInManualSyncMode)
                            {
                                Trace("Sync aborted because sync mode is in manual and vertx configuration attribute NeverSyncWhenInManualSyncMode = true");
                                return;
                            }

                            // Checked before the flag file is written, so a disconnected unit
                            // fails without marking a sync as started.
                            ShouldBeConnected();

                            bool previousSyncCompletedSuccessfully;
                            OnStarted(out previousSyncCompletedSuccessfully);
                            keepAlive(interval);

                            // Run process task
                            IEnumerable<EEPROMValueUpdate> lstValuesNewEEPROM;
                            Model model;
                            // Processing must finish first: its model, EEPROM updates and task set
                            // are all inputs to Communicate.
                            ISet<GatewayTask> tasksToBeRestarted = Process(previousSyncCompletedSuccessfully, requestTime, boUnit, oTimerProvider, keepAlive, out lstValuesNewEEPROM, out model);
                            keepAlive(interval);

                            // Virtual hook, empty here, for derived classes to fill
                            // AvailableMemory between the two phases.
                            SetAvailableMemory();
                            keepAlive(interval);

                            FireCommunicating();
                            keepAlive(interval);

                            Communicate(boUnit, lstValuesNewEEPROM, model, tasksToBeRestarted, keepAlive);

                            // Set only once Communicate returns normally; the finally uses it to
                            // decide whether to back up files and delete the flag file.
                            success = true;
                            keepAlive(interval);
                            return;
                        }
                        catch (OfflineSyncException ex)
                        {
                            ex.RaiseAttentionWithContext("Exception during sync");
                            Trace(string.Format("Offline synchronization exception: {0}", ex));
                            m_lstErrors.Add(ex.Message);
                            m_lstErrors.AddRange(ex.ExtraMessages);
                            WriteExceptionToTempFile(ex);
                            throw;
                        }
                        catch (ArithmeticException ex)
                        {
                            Trace(string.Format("Offline synchronization arithmetic exception: {0}", ex));
                            // An arithmetic error with an empty message gets the generic text;
                            // otherwise its message is inserted into a formatted text.
                            m_lstErrors.Add(string.IsNullOrEmpty(ex.Message) ? Resources.TLanguage.GetString(808) : string.Format(Resources.TLanguage.GetString(2530), ex.Message));
                            WriteExceptionToTempFile(ex);
                            throw;
                        }
                        catch (FirstInRuleConfigurationException ex)
                        {
                            Trace(string.Format("Offline synchronization exception. First in rule configuration invalid: {0}", ex));
                            // Only the two known reasons add a specific entry; any other reason
                            // adds nothing here, but the general entry below is always added.
                            switch (ex.ErrorType)
                            {
                                case FirstInRuleExceptionReasons.NoSchedulesDefined:
                                    m_lstErrors.Add(Resources.TLanguage.GetString(9898));
                                    break;
                                case FirstInRuleExceptionReasons.NoSupervisorsDefined:
                                    m_lstErrors.Add(Resources.TLanguage.GetString(9897));
                                    break;
                            }

                            m_lstErrors.Add(Resources.TLanguage.GetString(9896));
                            WriteExceptionToTempFile(ex);
                            throw;
                        }
                        catch (Exception ex)
                        {
                            Trace(string.Format("Offline synchronization exception: {0}", ex));
                            m_lstErrors.Add(Resources.TLanguage.GetString(808));
                            WriteExceptionToTempFile(ex);
                            throw;
                        }
                        finally
                        {
                            // Runs on the manual-mode early return and on every exception too, so
                            // success tells apart a completed sync from all other exits.
                            Trace(string.Format("Offline synchronization: End with a result of: {0}", success));
                            # region IO linker status file cleanup

                            bool hasConfigManager = false;
                            string pathSyncFile = null;
                            if (m_oConfigManager != null)
                            {
                                pathSyncFile = m_oConfigManager.SyncInProgressFilename;
                                hasConfigManager = true;
                            }

                            try
                            {
                                // If BackupVertXFiles throws, the delete is skipped and the flag
                                // file remains, so the next run reports the previous sync as
                                // incomplete; the error is only traced.
                                if (success)
                                {
                                    m_oExtension.BackupVertXFiles();
                                    if (hasConfigManager)
                                    {
                                        File.Delete(pathSyncFile);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace(string.Format("Failed to remove file {0}. {1}", pathSyncFile, ex));
                            }
                            # endregion
                        }
                    }
                    finally
                    {
                        // Releases the block taken by enter whether the sync succeeded, returned
                        // early or threw.
                        leave();
                    }
                }
                finally
                {
                    OnEnd();
                    keepAlive(interval);
                }
            }
        }

        protected virtual void SetAvailableMemory()
        {
        }



        private ISet<GatewayTask> Process(bool previousSyncCompletedSuccessfully, DateTime requestTime, IBOAccessControlUnit boUnit, TimerProvider oTimerProvider, Action<TimeSpan> keepAlive, out IEnumerable<EEPROMValueUpdate> lstValuesNewEEPROM, out Model model)
        {
            ISet<GatewayTask> requestedTasks;
            // Firmware version decides which database change command set the processing phase
            // uses.
            bool fwIsGW4 = VertXApiBase.UseNewChangeDbCommands(m_oConfigManager.GetFirmwareVersion());

            var processingPhase = new Synchronization.Processing(
                m_oConfigManager,
                m_oExtension,
                m_oProxy,
                m_oSynchronizationInfo,
                fwIsGW4,
                this,
                m_dataModel,
                keepAlive);
            // While processing runs, each IsProcessing event rechecks the connection; the handler
            // is removed in finally so it is detached even when Run throws.
            processingPhase.IsProcessing += ProcessingPhaseOnProcessing;
            try
            {
                model = processingPhase.Run(previousSyncCompletedSuccessfully, requestTime, boUnit, out requestedTasks, out lstValuesNewEEPROM, oTimerProvider, m_lstErrors);
            }
            finally
            {
                processingPhase.IsProcessing -= ProcessingPhaseOnProcessing;
            }
            return requestedTasks;
        }


        //--------------------------------------------------------------
        private void Communicate(IBOAccessControlUnit boUnit, IEnumerable<EEPROMValueUpdate> lstValuesNewEEPROM, Model model, ISet<GatewayTask> tasksToBeRestarted, Action<TimeSpan> keepAlive)
        {
            var specificSynInfo = m_oSynchronizationInfo.SpecializedInfo as VertXOffineSynchronizationInfo;
            // ForceReset is honoured only when the specialized info is the VertX type; any other
            // or null info means no reset.
            bool resetControllerAfterSync = specificSynInfo != null && specificSynInfo.ForceReset;

            // RequestsFromProcessingPhase is read once here, so requests queued after this point
            // are not in the set passed to the phase.
            var communicatingPhase = new global::VertX.Synchronization.Communicating(
                boUnit,
                ForceIOLinkerRestart,
                resetControllerAfterSync,
                lstValuesNewEEPROM,
                this,
                m_oConfigManager,
                m_oExtension,
                m_oProxy,
                RequestsFromProcessingPhase,
                model,
                VertXTaskManager,
                tasksToBeRestarted,
                m_oSynchronizationInfo,
                keepAlive
            );
            // Each save failure reported by the phase adds an entry to Errors and sets
            // SaveDatabaseRequestFailed.
            communicatingPhase.SaveDatabaseFailed += CommunicatingOnSaveDatabaseFailed;
            communicatingPhase.Run();
        }

        /// <summary>
        /// A bit of a trick, but fools the sync routines into thinking that they were requested locally
        /// </summary>
        private HashSet<Requests> RequestsFromProcessingPhase
        {
            // Builds a new set on every read from the flags currently set. For example, if only
            // UpdateUserInfo was queued, the set holds just that value.
            get
            {
                var requests = new HashSet<Requests>();
                foreach (int requestIx in Enum.GetValues(typeof(Requests)))
                {
                    if (Requested((Requests)requestIx))
                        requests.Add((Requests)requestIx);
                }
                return requests;
            }
        }

        private void CommunicatingOnSaveDatabaseFailed(string errorMessage)
        {
            // Uses the same list as Errors, so this entry is only recorded while a run is active.
            Errors.Add("SaveDatabase failed: " + errorMessage);
            m_saveDatabaseRequestFailed = true;
        }

        /// <summary>
        /// Any OfflineSyncException thrown here surfaces where the processing phase raises
        /// IsProcessing.
        /// </summary>
        private void ProcessingPhaseOnProcessing()
        {
            // Preventing the network from dropping during the phase
            ShouldBeConnected();
        }

        private void ShouldBeConnected()
        {
            if (!m_oExtension.IsConnected)
                throw new OfflineSyncException(Lantedor.Sentinel.Resources.TLanguage.GetString(628));
        }
        #region ICommunicatingRequests


        /// <summary>
        /// Registers the request. Requests are applied by the processing and communicating phases
        /// </summary>
        /// <param name="arrRequests"></param>
        private void Request(params Requests[] arrRequests)
        {
            // Setting a flag twice has no effect, so duplicate requests collapse into one.
            foreach (Requests request in arrRequests)
                m_arrRequests[(int)request] = true;
            // While a NoGoMode restart is queued, any request also requests UpdateUserInfo. The
            // recursive call sets that flag first, so its own check fails and the recursion stops
            // after one level.
            if (VertXTaskManager.IsTaskQueuedForRestart(GatewayTask.NoGoMode) && !Requested(Requests.UpdateUserInfo))
                Request(Requests.UpdateUserInfo); // check NoGoMode in Database and RAM
        }

        private bool Requested(Requests e)
        {
            return m_arrRequests[(int)e];
        }

        /// <summary>
        /// Public so the phases, which receive this instance, can log through the extension's
        /// logger.
        /// </summary>
        public void Trace(string message)
        {
            m_oExtension.ExposedLogger.TraceDebug(message);
        }

        private void WriteExceptionToTempFile(Exception x)
        {
            try
            {
                // Creates a temp file only to learn the temp directory, then deletes it and writes
                // a fixed name there, so each write replaces the previous exception text.
                string tempDestinationName = Path.GetTempFileName();
                var fileInfo = new FileInfo(tempDestinationName);
                var filePath = Path.Combine(fileInfo.DirectoryName, "vertxex.txt");
                File.Delete(tempDestinationName);
                File.WriteAllText(filePath, x.ToString());
            }
            catch (Exception ex)
            {
                // A failure here is only traced, so it never hides the exception that Run is about
                // to rethrow.
                Trace("Failed to write exception to temp file. " + ex);
            }
        }

        /// <summary>
        /// Entry point for the phases to queue a request; it also applies the NoGoMode rule in
        /// Request.
        /// </summary>
        public void QueueRequest(Requests r)
        {
            Request(r);
        }

        #endregion
    }

}
