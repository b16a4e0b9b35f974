/*
 * Tracks camera warnings reported by archiver agents, groups them by warning type, and publishes
 * one localized message and details text per type through CameraWarningsForRoleChanged.
 * ProcessEvent sends each event to AddWarning or to a clear path. The dictionaries are only
 * touched inside lambdas run on the injected worker thread, and each camera/source entry has its
 * own one-shot timer. Every report of the same warning restarts that timer, and the entry is
 * removed when the timer fires, when a clear event arrives, when its camera or source is removed,
 * or when Delete warnings are switched off. Each change ends in RefreshWarning, which rebuilds the
 * text and raises the event only when the text changed.
 */
using Lantedor.Archiver.Common.Enums;
using Lantedor.Archiver.Common.Interfaces;
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Logging.Extensions;
using Lantedor.Diagnostics.Timing;
using Lantedor.Platform.Common.Extensions;
using Lantedor.Sentinel;
using Lantedor.Sentinel.Resources;
using Lantedor.VideoSurveillance.Common.VideoFeatureFlags;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;

namespace Lantedor.Archiver.Common.HealthMonitoring
{
    /// <summary>
    /// When the archiver starts, it will receive warnings for all the camera with an issue within a X minutes timespan
    /// And will not receive further events regarding these warnings and their subsequent clearance until Archiver restarts
    /// So we will store the information locally and expire the information after a delay
    /// </summary>
    public class CameraWarningGrouper : IDisposable
    {
        private readonly ICameraGuidFinder m_entityProvider;

        private readonly ILogger m_logger;

        private readonly IBasicWorkerThread m_workerThread;

        /// <summary>
        /// Reverse index from camera id to the per-type states that list it, so OnEntitiesRemoved
        /// can find a deleted camera's warnings without scanning every type.
        /// </summary>
        private readonly Dictionary<Guid, Dictionary<OmnicastEvent, EntityWarningState>> m_activeWarningsByEntity =
                new Dictionary<Guid, Dictionary<OmnicastEvent, EntityWarningState>>(FairGuidComparer.Default);

        /// <summary>
        /// One shared state per warning type; AddWarning creates it on the first event of that
        /// type.
        /// </summary>
        private readonly Dictionary<OmnicastEvent, EntityWarningState> m_activeWarningsByType =
                new Dictionary<OmnicastEvent, EntityWarningState>();

        /// <summary>
        /// Per-agent retention parameters, taken from old-file events and shown in their details
        /// text; an entry is created on the first event from a source.
        /// </summary>
        private readonly Dictionary<Guid, AgentConfig> m_ConfigByAgent = new Dictionary<Guid, AgentConfig>();

        /// <summary>
        /// Caps how many camera ids are listed under each source in
        /// BuildWarningForDeletedCameraFiles.
        /// </summary>
        private const int MaxNbCamerasInWarningDetailsDeleteFileUnsent = 5;

        /// <summary>
        /// Set by the constructor and on the worker thread by UpdateFileDeleteOnDiskFullWarning;
        /// ProcessEvent tracks Delete events only while it is true.
        /// </summary>
        private bool m_warnWhenDeleteFilesOnDiskFull;

        #region Public members

        /// <summary>
        /// Raised from RefreshWarning on the worker thread with the warning type, the message, the
        /// details and the ids of the cameras that still have that warning.
        /// </summary>
        public event EventHandler<CameraWarningsForRoleChangedEventArgs> CameraWarningsForRoleChanged;

        public CameraWarningGrouper(IBasicWorkerThread workerThread, ICameraGuidFinder entityProvider, bool warnWhenDeleteFilesOnDiskFull)
        {
            Guard.ArgumentNotNull(entityProvider, "entityProvider");
            Guard.ArgumentNotNull(workerThread, "workerThread");
            m_logger = GlobalLogManager.CreateInstanceLogger(this);

            m_entityProvider = entityProvider;
            m_workerThread = workerThread;
            m_warnWhenDeleteFilesOnDiskFull = warnWhenDeleteFilesOnDiskFull;

            // Dispose removes this subscription.
            entityProvider.EntitiesRemoved += OnEntitiesRemoved;
        }

        public void Dispose()
        {
            m_entityProvider.EntitiesRemoved -= OnEntitiesRemoved;
            // PushAndBlock makes Dispose wait until the worker has disposed every timer, so no
            // expiry callback is queued after the state is cleared.
            m_workerThread.PushAndBlock(() =>
            {
                foreach (EntityWarningState warningState in m_activeWarningsByType.Values)
                {
                    foreach (Dictionary<Guid, WarningEntry> sources in warningState.Warnings.Values)
                        foreach (WarningEntry warningEntry in sources.Values)
                            warningEntry.CleanupTimer.Dispose();
                    warningState.Warnings.Clear();
                }
                m_activeWarningsByEntity.Clear();
                m_activeWarningsByType.Clear();
            });
        }

        #endregion

        private void OnEntitiesRemoved(object sender, EventArgs<IEnumerable<Guid>> e)
        {
            // Handled on the worker thread like all other access to the dictionaries; any
            // exception is logged so the worker keeps running.
            m_workerThread.Push(() =>
            {
                try
                {
                    foreach (Guid removedCam in e.Data)
                    {
                        if (m_activeWarningsByEntity.TryGetValue(removedCam, out Dictionary<OmnicastEvent, EntityWarningState> wts))
                        {
                            // Collects the types that lost this camera so each one is refreshed
                            // once its entries are gone.
                            List<EntityWarningState> changedGroupers = new List<EntityWarningState>(wts.Count);
                            foreach (EntityWarningState warningState in wts.Values)
                            {
                                if (warningState.Warnings.TryGetValue(removedCam, out Dictionary<Guid, WarningEntry> sources))
                                {
                                    foreach (WarningEntry warningEntry in sources.Values)
                                    {
                                        warningEntry.CleanupTimer.Dispose();
                                        // Drops the whole camera entry for this type, whatever the
                                        // number of sources, after its timers are disposed.
                                        warningState.Warnings.Remove(removedCam);
                                        changedGroupers.Add(warningState);
                                        m_logger.TracePerformance("Removing warning {0} on camera {1} because the camera is being deleted",
                                                warningState.WarningType, removedCam);
                                    }
                                }
                            }
                            // The camera leaves the reverse index only after every type that
                            // listed it has been handled.
                            m_activeWarningsByEntity.Remove(removedCam);

                            if (changedGroupers.Count > 0)
                            {
                                m_logger.TraceInformation("Removing camera {0} from {1} warnings because the cam is being deleted", removedCam,
                                        changedGroupers.Count);

                                // Refreshing sends listeners a camera list without the deleted
                                // camera, or null texts if it was the last one.
                                foreach (var grouperThatChanged in changedGroupers)
                                    RefreshWarning(grouperThatChanged);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_logger.TraceWarning(ex, "Exception in OnEntitiesRemoved");
                }
            });
        }

        /// <summary>
        /// Removes one camera/source entry from a type, prunes empty levels and refreshes the text.
        /// It returns silently when the entry is already gone, for example when a timer fires after
        /// a clear event removed the entry.
        /// </summary>
        private void ClearWarning(EntityWarningState warningState, Guid cameraId, Guid sourceId)
        {
            try
            {
                if (!warningState.Warnings.TryGetValue(cameraId, out Dictionary<Guid, WarningEntry> sources) ||
                    !sources.TryGetValue(sourceId, out WarningEntry warningEntry))
                    return;

                m_logger.TraceInformation("Warning {0} expired for camera {1} from agent {2}", warningState.WarningType, cameraId, sourceId);
                warningEntry.CleanupTimer.Dispose();

                // A camera stays in the type while another source still reports it; e.g. with two
                // agents reporting it, the first expiry leaves it listed.
                if (sources.Remove(sourceId))
                    if (sources.Count == 0)
                        warningState.Warnings.Remove(cameraId);

                // The camera's link to this type in the reverse index is dropped only once the
                // type has no cameras left at all.
                if (m_activeWarningsByEntity.TryGetValue(cameraId, out var x) && warningState.Warnings.Count == 0)
                {
                    x.Remove(warningState.WarningType);
                    if (x.Count == 0)
                        m_activeWarningsByEntity.Remove(cameraId);
                }
                RefreshWarning(warningState);
            }
            catch (Exception ex)
            {
                m_logger.TraceWarning(ex, "Exception in ClearWarning");
            }
        }

        /// <summary>
        /// Timer callback; it runs off the worker thread, so it only queues ClearWarning with the
        /// ids captured when the entry was created.
        /// </summary>
        private void OnWarningExpiring(object stateObj)
        {
            m_workerThread.Push(() =>
            {
                var state = (ExpirationTimerState)stateObj;
                EntityWarningState warningState1 = state.WarningState;
                ClearWarning(warningState1, state.CameraId, state.SourceId);
            });
        }

        /// <summary>
        /// Removes every camera of one type at once, used when Delete warnings are switched off; a
        /// failing timer dispose is logged and the loop goes on.
        /// </summary>
        private void ClearAllWarningsByEventType(OmnicastEvent omnicastEventType)
        {
            m_workerThread.Push(() =>
            {
                if (!m_activeWarningsByType.TryGetValue(omnicastEventType, out EntityWarningState warningState))
                    return;

                foreach (KeyValuePair<Guid, Dictionary<Guid, WarningEntry>> kvp in warningState.Warnings)
                {
                    foreach (WarningEntry w in kvp.Value.Values)
                    {
                        try
                        {
                            w.CleanupTimer.Dispose();
                        }
                        catch (Exception ex)
                        {
                            m_logger.TraceWarning(ex, "Exception while disposing CleanupTimer");
                        }
                    }

                    if (m_activeWarningsByEntity.TryGetValue(kvp.Key, out var x))
                    {
                        x.Remove(warningState.WarningType);
                        if (x.Count == 0)
                            m_activeWarningsByEntity.Remove(kvp.Key);
                    }
                }

                // Cleared after the loop, because removing entries while enumerating Warnings
                // would throw.
                warningState.Warnings.Clear();
                try
                {
                    // With Warnings empty, RefreshWarning sends null texts and an empty camera
                    // list if anything had been published before.
                    RefreshWarning(warningState);
                }
                catch (Exception ex)
                {
                    m_logger.TraceWarning(ex, "Exception while refreshing warning");
                }
            });
        }

        /// <summary>
        /// Maps the reported entity to a camera, or failing that a fusion stream, and clears that
        /// source's entry; events for unknown entities are ignored.
        /// </summary>
        private void ClearWarningByEventType(OmnicastEvent omnicastEventType, Guid entity, Guid source)
        {
            m_workerThread.Push(() =>
            {
                Guid cameraId = m_entityProvider.GetCameraGuid(entity);
                if (cameraId == Guid.Empty)
                {
                    cameraId = m_entityProvider.GetFusionStreamGuid(entity);
                    if (cameraId == Guid.Empty)
                        return;
                }

                if (m_activeWarningsByType.TryGetValue(omnicastEventType, out EntityWarningState warningState))
                    ClearWarning(warningState, cameraId, source);
            });
        }

        /// <summary>
        /// Builds details listing, for each distinct source, a header with its server and up to the
        /// cap of camera ids, followed by the given resolution text.
        /// </summary>
        private string BuildWarningForDeletedCameraFiles(EntityWarningState warningState, string resolutionDetails)
        {
            var sb = new StringBuilder();

            List<Guid> overflowingSources = warningState.Warnings.Values.SelectMany(innerDict => innerDict.Keys).Distinct().ToList();
            foreach (Guid sourceId in overflowingSources)
            {
                sb.AppendLine(TLanguage.GetString(268438029), m_entityProvider.GetServerGuid(sourceId));

                IEnumerable<Guid> camerasBySource = warningState.Warnings.Keys.Where(camId => warningState.Warnings[camId].ContainsKey(sourceId));
                int idx = 0;
                foreach (var cam in camerasBySource)
                {
                    // idx counts cameras already written, so with 7 cameras the first 5 are listed
                    // and the sixth is replaced by "..."; with exactly 5 no "..." is added.
                    if (idx++ == MaxNbCamerasInWarningDetailsDeleteFileUnsent)
                    {
                        sb.AppendLine("...");
                        break;
                    }
                    sb.AppendLine(cam.ToString());
                }
            }
            sb.AppendLine(resolutionDetails);
            return sb.ToString();
        }

        /// <summary>
        /// Entry point: warning events start or renew an entry (8 minutes for old files, 1 hour for
        /// the others) and clear events remove one; other event types are ignored.
        /// </summary>
        public void ProcessEvent(OmnicastEvent eventType, int eventValue, Guid source, Guid entity, string xmlData)
        {
            // Delete events are tracked only when both the instance setting and the archiver
            // feature flag are on; otherwise no case matches and they are dropped.
            bool tmpDebuggingWarnAllDisk = m_warnWhenDeleteFilesOnDiskFull && VideoFeatureFlags.ArchiverFlags.Instance.WarnWhenFilesDeletedBeforeRetentionTime;
            switch (eventType)
            {
                case OmnicastEvent.Application_TooOldExpiredFileFound:
                    AddWarning(eventType, eventValue, source, entity, TimeSpan.FromMinutes(8), xmlData);
                    break;

                case OmnicastEvent.Application_Files_Deleted_By_Retention_Before_Cloud_Upload:
                    AddWarning(eventType, eventValue, source, entity, TimeSpan.FromHours(1), xmlData);
                    break;
                case OmnicastEvent.Application_Clear_File_Deleted_By_Retention_Before_Cloud_Upload:
                    ClearWarningByEventType(OmnicastEvent.Application_Files_Deleted_By_Retention_Before_Cloud_Upload, entity, source);
                    break;

                case OmnicastEvent.Application_Warning_Delete_File_Unsent:
                    AddWarning(eventType, eventValue, source, entity, TimeSpan.FromHours(1), xmlData);
                    break;
                case OmnicastEvent.Application_Clear_Warning_Delete_File_Unsent:
                    ClearWarningByEventType(OmnicastEvent.Application_Warning_Delete_File_Unsent, entity, source);
                    break;

                // Clear requests are deactivated in the archiver for performance so we clear when the warning expires
                case OmnicastEvent.Delete when tmpDebuggingWarnAllDisk:
                    AddWarning(eventType, eventValue, source, entity, TimeSpan.FromHours(1), xmlData);
                    break;
                // One clear covers both the unsent-file warning and the Delete warning for this
                // camera and source.
                case OmnicastEvent.Application_Clear_Files_Deleted_Before_Retention:
                    ClearWarningByEventType(OmnicastEvent.Application_Warning_Delete_File_Unsent, entity, source);
                    ClearWarningByEventType(OmnicastEvent.Delete, entity, source);
                    break;
            }
        }

        /// <summary>
        /// Removes a source's entries from every type, disposing their timers, then drops cameras
        /// left with no source; only types that lost an entry are refreshed.
        /// </summary>
        public void RemoveSource(Guid sourceId)
        {
            m_workerThread.Push(() =>
            {
                foreach (EntityWarningState warningState in m_activeWarningsByType.Values)
                {
                    var affected = false;
                    foreach (var sources in warningState.Warnings.Values)
                        if (sources.TryGetValue(sourceId, out WarningEntry warningEntry))
                        {
                            warningEntry.CleanupTimer.Dispose();
                            sources.Remove(sourceId);
                            affected = true;
                        }

                    EnumerableExtras.RemoveAll(warningState.Warnings, warningState.Warnings.Where(x => !x.Value.Any()).Select(x => x.Key).ToList());

                    if (affected)
                        RefreshWarning(warningState);
                }
            });
        }

        public void UpdateFileDeleteOnDiskFullWarning(bool warnWhenDeleteFilesOnDiskFull)
        {
            // The new value is applied on the worker thread; turning it on changes nothing already
            // stored, turning it off clears all existing Delete warnings.
            m_workerThread.Push(() => { m_warnWhenDeleteFilesOnDiskFull = warnWhenDeleteFilesOnDiskFull; });
            if (warnWhenDeleteFilesOnDiskFull)
                return;

            ClearAllWarningsByEventType(OmnicastEvent.Delete);
        }

        /// <summary>
        /// Creates or renews one camera/source entry for a type, restarts its expiry timer, records
        /// agent parameters and refreshes the text when what it shows may have changed.
        /// </summary>
        private void AddWarning(OmnicastEvent eventType, int eventValue, Guid source, Guid entity, TimeSpan expirationDelay, string xmlData)
        {
            m_workerThread.Push(() =>
            {
                try
                {
                    // Entities that resolve to neither a camera nor a fusion stream are ignored.
                    Guid cameraId = m_entityProvider.GetCameraGuid(entity);
                    if (cameraId == Guid.Empty)
                    {
                        cameraId = m_entityProvider.GetFusionStreamGuid(entity);
                        if (cameraId == Guid.Empty)
                            return;
                    }

                    if (!m_activeWarningsByType.TryGetValue(eventType, out EntityWarningState warningState))
                    {
                        m_activeWarningsByType[eventType] = warningState = new EntityWarningState { WarningType = eventType };
                    }

                    if (!m_activeWarningsByEntity.TryGetValue(cameraId, out Dictionary<OmnicastEvent, EntityWarningState> cameraValue))
                    {
                        m_activeWarningsByEntity[cameraId] =
                            cameraValue = new Dictionary<OmnicastEvent, EntityWarningState>();
                    }

                    cameraValue[eventType] = warningState;

                    var isWarningInterfaceDirty = false;
                    bool camWarningExisted = warningState.Warnings.TryGetValue(cameraId, out Dictionary<Guid, WarningEntry> sources);
                    if (!camWarningExisted)
                    {
                        warningState.Warnings[cameraId] = sources = new Dictionary<Guid, WarningEntry>(FairGuidComparer.Default);
                        m_logger.TraceInformation("Camera {0} now has warning {1} (Reported by agent={2})", cameraId, eventType, source);
                    }
                    else
                    {
                        m_logger.TracePerformance("Camera {0} still has warning {1} (Reported by agent {2})", cameraId, eventType,
                                source);
                    }

                    // A new source makes the text dirty, since it can add a server or camera to
                    // the details.
                    bool warningExpirationForSourceAlreadyExisted = sources.TryGetValue(source, out WarningEntry entry);
                    if (!warningExpirationForSourceAlreadyExisted)
                    {
                        var timerState = new ExpirationTimerState { CameraId = cameraId, SourceId = source, WarningState = warningState };
                        sources[source] = entry = CreateWarningEntry(eventType);
                        entry.CleanupTimer = TimeProvider.Current.GetNewTimer();
                        entry.CleanupTimer.AutoReset = false;
                        // Each timer captures its own camera, source and type so the expiry
                        // removes only that entry.
                        entry.CleanupTimer.Elapsed += (sender, e) => OnWarningExpiring(timerState);
                        isWarningInterfaceDirty = true;
                    }

                    // A changed value, such as a new file count for old files, also dirties the
                    // text.
                    isWarningInterfaceDirty |= entry.LatestValue != eventValue;
                    entry.LatestValue = eventValue;

                    // Restarting makes each report push the expiry back: old-file reports at
                    // minute 0 and minute 5 expire at minute 13 unless reported again.
                    entry.CleanupTimer.Stop();
                    entry.CleanupTimer.Interval = expirationDelay.TotalMilliseconds;
                    entry.CleanupTimer.Start();

                    if (!m_ConfigByAgent.TryGetValue(source, out var agentConfig))
                    {
                        agentConfig = new AgentConfig();
                        m_ConfigByAgent[source] = agentConfig;
                    }

                    switch (eventType)
                    {
                        case OmnicastEvent.Application_TooOldExpiredFileFound:
                            try
                            {
                                var @event = XmlTooOldExpiredFileFoundEvent.Deserialize(xmlData);
                                // The entry was made by CreateWarningEntry for this type, so it
                                // has the retention field.
                                var concreteEntry = entry as SuspiciousRetentionWarningEntry;
                                isWarningInterfaceDirty |= agentConfig.HoursBeforeExcessRetentionAreAccepted != @event.HoursBeforeExcessRetentionAreAccepted;
                                isWarningInterfaceDirty |= agentConfig.AllowedExcessRetentionHours != @event.AllowedExcessRetentionHours;
                                isWarningInterfaceDirty |= concreteEntry.daysExceedRetentionBy != @event.DaysExceedsRetentionBy;
                                agentConfig.HoursBeforeExcessRetentionAreAccepted = @event.HoursBeforeExcessRetentionAreAccepted;
                                agentConfig.AllowedExcessRetentionHours = @event.AllowedExcessRetentionHours;
                                concreteEntry.daysExceedRetentionBy = @event.DaysExceedsRetentionBy;
                            }
                            catch (Exception ex)
                            {
                                // A failed parse is reported through the logger's assert; the
                                // entry and its timer are kept with their previous retention
                                // values.
                                m_logger.Assert(false, ex.Message);
                            }

                            break;
                        case OmnicastEvent.Delete:
                        case OmnicastEvent.Application_Warning_Delete_File_Unsent:
                        case OmnicastEvent.Application_Files_Deleted_By_Retention_Before_Cloud_Upload:
                            // These details list cameras per source, so they are rebuilt on every
                            // report; RefreshWarning still raises nothing when the result is
                            // unchanged.
                            isWarningInterfaceDirty = true; // re-build text each time
                            break;
                    }

                    if (isWarningInterfaceDirty)
                        RefreshWarning(warningState);
                }
                catch (Exception ex)
                {
                    m_logger.TraceWarning(ex, "Exception in AddWarning");
                }
            });
        }

        /// <summary>
        /// Old-file warnings need an entry that also stores by how many days retention is exceeded.
        /// </summary>
        private WarningEntry CreateWarningEntry(OmnicastEvent eventType)
        {
            if (eventType == OmnicastEvent.Application_TooOldExpiredFileFound)
                return new SuspiciousRetentionWarningEntry();

            return new WarningEntry();
        }

        /// <summary>
        /// Recomputes the message and details for one type from its current cameras. The event is
        /// raised only when either text differs from the last one published, so repeated reports
        /// with the same content stay silent.
        /// </summary>
        private void RefreshWarning(EntityWarningState warningState)
        {
            List<Guid> idsSet = warningState.Warnings.Keys.ToList();

            string localizedMsg = null;
            string localizedDetails = null;
            // With no cameras both texts stay null, which publishes the clearance once if
            // something had been published before.
            if (idsSet.Count > 0)
            {
                switch (warningState.WarningType)
                {
                    case OmnicastEvent.Application_TooOldExpiredFileFound:
                        localizedMsg = TLanguage.GetString(TokenId.CamWarning_old_file_found);
                        var sb = new StringBuilder();
                        var idxAgent = 0;
                        // idxAgent counts every agent in m_ConfigByAgent, so the number shown is
                        // the agent's position there even when earlier agents list no camera for
                        // this type.
                        foreach (KeyValuePair<Guid, AgentConfig> x in m_ConfigByAgent)
                        {
                            idxAgent++;
                            Guid agent = x.Key;
                            AgentConfig agentConfig = x.Value;
                            Guid agentServerGuid = m_entityProvider.GetServerGuid(agent);
                            var isFirstCam = true;
                            foreach (KeyValuePair<Guid, Dictionary<Guid, WarningEntry>> camWarning in warningState.Warnings)
                            {
                                if (camWarning.Value.TryGetValue(agent, out WarningEntry info))
                                {
                                    if (isFirstCam)
                                    {
                                        sb.AppendLine(string.Format(TLanguage.GetString(TokenId.CamWarning_parameters_used)));
                                        // The resource text holds a literal
                                        // backslash-r-backslash-n sequence, replaced here by a
                                        // real line break before formatting.
                                        sb.AppendLine(string.Format(TLanguage.GetString(TokenId.CamWarning_affected_cams_by_agent).Replace(@"\r\n", Environment.NewLine),  idxAgent, agentServerGuid, agentConfig.AllowedExcessRetentionHours, agentConfig.HoursBeforeExcessRetentionAreAccepted));
                                        isFirstCam = false;
                                    }
                                    Guid camId = camWarning.Key;
                                    var nbFiles = info.LatestValue;
                                    // An entry that is not the old-file subclass shows "Unknown"
                                    // for excess days.
                                    var excessRetentionDays = info is SuspiciousRetentionWarningEntry concreteInfo ? concreteInfo.daysExceedRetentionBy.ToString() : "Unknown";
                                    sb.AppendFormat("{0} | {1} | {2}", camId, nbFiles, excessRetentionDays);
                                    sb.AppendLine();
                                }
                            }
                            sb.AppendLine();
                        }
                        localizedDetails = sb.ToString();
                        break;
                    case OmnicastEvent.Application_Files_Deleted_By_Retention_Before_Cloud_Upload:
                    case OmnicastEvent.Application_Clear_File_Deleted_By_Retention_Before_Cloud_Upload:
                        localizedMsg = TLanguage.GetString(TokenId.CamWarning_deleted_file_found);
                        localizedDetails = BuildWarningForDeletedCameraFiles(warningState, TLanguage.GetString(TokenId.CamWarning_parameters_used));
                        break;
                    case OmnicastEvent.Application_Warning_Delete_File_Unsent:
                    case OmnicastEvent.Application_Clear_Warning_Delete_File_Unsent:
                        localizedMsg = TLanguage.GetString(TokenId.CamWarning_unsent_file_to_be_deleted);
                        localizedDetails = BuildWarningForDeletedCameraFiles(warningState, TLanguage.GetString(TokenId.CamWarning_affected_agents));
                        break;
                    case OmnicastEvent.Delete:
                        localizedMsg = TLanguage.GetString(TokenId.CamWarning_deleted_file_found_disk_full);
                        localizedDetails = BuildWarningForDeletedCameraFiles(warningState, TLanguage.GetString(TokenId.CamWarning_affected_agents_disk_full));
                        break;
                    default:
                        // Unhandled types are asserted and left unpublished, keeping the previous
                        // texts.
                        m_logger.Assert(false, "Missing case for OmnicastEvent " + warningState.WarningType);
                        return;
                }
            }

            // The static Equals handles null, so a change between text and null also counts as a
            // change.
            if (!Equals(warningState.LatestLocalizedMessage, localizedMsg) || !Equals(warningState.LatestLocalizedDetails, localizedDetails))
            {
                warningState.LatestLocalizedMessage = localizedMsg;
                warningState.LatestLocalizedDetails = localizedDetails;
                CameraWarningsForRoleChanged.Raise(this, new CameraWarningsForRoleChangedEventArgs(warningState.WarningType, localizedMsg,
                        localizedDetails, idsSet));
            }
        }

        /// <summary>
        /// Per-type state: camera id to source id to entry, plus the last published texts used to
        /// skip unchanged refreshes.
        /// </summary>
        private class EntityWarningState
        {
            public string LatestLocalizedDetails;
            public string LatestLocalizedMessage;
            public OmnicastEvent WarningType;
            public Dictionary<Guid, Dictionary<Guid, WarningEntry>> Warnings = new Dictionary<Guid, Dictionary<Guid, WarningEntry>>(FairGuidComparer.Default);
        }

        /// <summary>
        /// Captured by each expiry timer to locate its entry later.
        /// </summary>
        private class ExpirationTimerState
        {
            public Guid CameraId;
            public Guid SourceId;
            public EntityWarningState WarningState;
        }

        /// <summary>
        /// An entry holds its own one-shot expiry timer and the last reported event value, shown as
        /// the file count for old-file warnings.
        /// </summary>
        private class WarningEntry
        {
            public ITimer CleanupTimer { get; set; }

            public int LatestValue { get; set; }
        }

        private class SuspiciousRetentionWarningEntry : WarningEntry
        {
            public int daysExceedRetentionBy { get; set; }
        }

        /// <summary>
        /// Retention parameters last reported by one agent, shown in old-file details.
        /// </summary>
        private class AgentConfig
        {
            public int AllowedExcessRetentionHours { get; set; }
            public int HoursBeforeExcessRetentionAreAccepted { get; set; }
        }
    }
}
