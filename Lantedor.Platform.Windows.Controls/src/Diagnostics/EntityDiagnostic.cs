/*
 * Runs a diagnostic for one entity and collects the resulting log items in an observable
 * collection that a viewer control shows. Initialize must be called first, with the workspace, the
 * entity and a dispatcher. RequestDiagnostic is a continuation-driven iterator: it switches to
 * that dispatcher to set the running flag and clear the logs, then moves to the thread pool to
 * choose target GUIDs by entity type. It sends a diagnostic request to each target and merges each
 * reply into the logs through dispatcher calls. If no target applies, it falls back to a health
 * report of recent warnings or a not-available message. SaveLogs writes the collected items to a
 * text file and opens it.
 */
using System;
using System.Windows.Input;
namespace Lantedor.Platform.Windows.Controls.Diagnostics
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Concurrency;
    using Lantedor.Data;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.RoleManagement;
    using Lantedor.Sentinel.Common.Config.Define;
    using Lantedor.Sentinel.Common.DataSet;
    using Lantedor.Sentinel.Common.DataSet.EntityQuery;
    using Lantedor.Sentinel.Common.DataSet.ReportQuery;
    using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
    using Lantedor.Synergis.Routables.Actions.Diagnostic;
    using Lantedor.Synergis.Routables.Events;
    using Lantedor.Synergis.Windows.Data;
    using Lantedor.Windows.Controls;
    using Lantedor.Platform.Common.Core;
    using Lantedor.Sentinel.Windows.Data.DataRanges;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Queries;
    /// <summary>
    /// Derives from DependencyObject so IsRunningDiagnostic and Workspace can be bound. Its
    /// inherited Dispatcher belongs to the thread that created the instance, and every later log
    /// change is queued there.
    /// </summary>
    public class EntityDiagnostic : DependencyObject
    {
        #region Dependency properties

        /// <summary>
        /// False by default. RequestDiagnostic sets it to true at the start and back to false at
        /// the end, both times on m_dispatcher.
        /// </summary>
        public static readonly DependencyProperty IsRunningDiagnosticProperty =
            DependencyProperty.Register("IsRunningDiagnostic", typeof(bool), typeof(EntityDiagnostic), new UIPropertyMetadata(false));

        /// <summary>
        /// Null by default. Initialize sets it and copies the value into m_workspace.
        /// </summary>
        public static readonly DependencyProperty WorkspaceProperty =
            DependencyProperty.Register("Workspace", typeof(IWorkspace), typeof(EntityDiagnostic), new UIPropertyMetadata(null));

        #endregion

        #region Constants

        /// <summary>
        /// Number of days to query initially for past warnings.
        /// </summary>
        private const int InitialPastDaysToQuery = 20;

        /// <summary>
        /// Number of warnings to show in the result logs.
        /// </summary>
        private const int MaximumWarningsCount = 5;

        #endregion

        #region Fields

        /// <summary>
        /// Maps entity types to the role types whose running instances perform the diagnostic. All
        /// three entries name LicensePlateManagement. RequestDiagnostic reads this map only for
        /// entities that are neither a Role nor a ServerAdmin2.
        /// </summary>
        private readonly Dictionary<EntityType, List<Guid>> m_entityDiagnosticProviders = new Dictionary<EntityType, List<Guid>>
        {
            { EntityType.LicensePlateReader, new List<Guid>() { RoleGuids.LicensePlateManagement } },
            { EntityType.Overlay, new List<Guid>() { RoleGuids.LicensePlateManagement } },
            { EntityType.LPR_ListProvider, new List<Guid>() { RoleGuids.LicensePlateManagement } }
        };

        /// <summary>
        /// Entity types whose own information providers are also queried, in addition to the roles
        /// found through m_entityDiagnosticProviders.
        /// </summary>
        private readonly HashSet<EntityType> m_entityDiagnosticProvidersQueryOwnerRole = new HashSet<EntityType>()
        {
            EntityType.LicensePlateReader
        };

        /// <summary>
        /// Backing store for Logs. Because it is observable, a bound view updates as items are
        /// added or cleared.
        /// </summary>
        private readonly ObservableCollection<DiagnosticLogItem> m_logs = new ObservableCollection<DiagnosticLogItem>();

        /// <summary>
        /// Supplied to Initialize. If it is null, RequestDiagnostic does nothing and returns a null
        /// response.
        /// </summary>
        private Dispatcher m_dispatcher;
        /// <summary>
        /// Rows kept by AddResult. UpdateWarnings replaces this list at the start of each call.
        /// </summary>
        private List<ReportDataSet.SynergisEventsRow> m_pastWarnings = new List<ReportDataSet.SynergisEventsRow>();
        /// <summary>
        /// Day window used by the latest UpdateWarnings call.
        /// </summary>
        private int m_pastDaysQueried;
        private EntityDiagnosticCtl m_viewer;
        /// <summary>
        /// The thread-pool steps read this plain field rather than Workspace. Workspace's getter
        /// calls GetValue, which in WPF checks that the caller is on the owning thread.
        /// </summary>
        private IWorkspace m_workspace;

        #endregion

        #region Properties

        /// <summary>
        /// Set only by Initialize.
        /// </summary>
        public IBOEntity Entity { get; private set; }

        public bool IsRunningDiagnostic
        {
            get { return (bool)GetValue(IsRunningDiagnosticProperty); }
            set { SetValue(IsRunningDiagnosticProperty, value); }
        }

        /// <summary>
        /// Exposes the observable collection as a non-generic IList. RequestDiagnostic calls Clear
        /// on it after switching to m_dispatcher.
        /// </summary>
        public IList Logs
        {
            get { return m_logs; }
        }

        public EntityDiagnosticCtl Viewer
        {
            // Created on first access with this instance as its source, then reused.
            get { return m_viewer ?? (m_viewer = new EntityDiagnosticCtl(this)); }
        }

        public IWorkspace Workspace
        {
            get { return (IWorkspace)GetValue(WorkspaceProperty); }
            set { SetValue(WorkspaceProperty, value); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Virtual, so a derived class can supply a different dialog for the same diagnostic.
        /// </summary>
        public virtual EntityDiagnosticDlg CreateDiagnosticDialogView()
        {
            return new EntityDiagnosticDlg(this);
        }

        /// <summary>
        /// The dispatcher is stored before the guard runs. A null entity therefore fails the guard
        /// after m_dispatcher has changed but before Workspace and Entity are touched. Setting
        /// Workspace goes through SetValue, so this method must run on the thread that owns the
        /// instance.
        /// </summary>
        public void Initialize(IWorkspace workspace, IBOEntity boEntity, Dispatcher dispatcher)
        {
            m_dispatcher = dispatcher;

            Guard.ArgumentNotNull(boEntity, nameof(boEntity));

            Workspace = workspace;
            m_workspace = Workspace;
            Entity = boEntity;
        }

        /// <summary>
        /// Each yielded continuation suspends the iterator until the call flow resumes it: on the
        /// named thread after a Switch, or after an async callback fires. The final CallFlowReturn
        /// carries the role-local response for Role entities. It carries null for other entities or
        /// when any of the workspace, entity or dispatcher is missing.
        /// </summary>
        public IEnumerator<Concurrency.IContinuation> RequestDiagnostic()
        {
            DiagnosticResponse response = null;
            if (m_workspace != null && Entity != null && m_dispatcher != null)
            {
                yield return Concurrency.DispatcherContinuation.Switch(m_dispatcher);
                IsRunningDiagnostic = true;
                Logs.Clear();

                // The remaining steps block on proxy queries and run on a pool thread. Log changes
                // from here on are queued to Dispatcher.
                yield return Concurrency.ThreadPoolContinuation.Switch();

                // GUIDs that receive the diagnostic request, in order. A Guid.Empty entry stops
                // the loop at that point and triggers the health-warning fallback instead.
                var entityQueryResult = new List<Guid>();
                var request = new DiagnosticRequest(Entity.EntityGuid);

                // Directory failover roles are diagnosed through Guids.RoleModuleApplication.
                // Every other role is asked first about itself.
                if (Entity.Type == EntityType.Role)
                {
                    var role = Entity as IBORole;
                    if (role != null && role.RoleType == RoleGuids.DirectoryFailover)
                        entityQueryResult.Add(Guids.RoleModuleApplication);
                    else
                        entityQueryResult.Add(Entity.EntityGuid); // First request to current role

                    // Runs the local role checks as a nested call flow. Their items become
                    // `response`, which is passed as async state with every request below.
                    // DiagnosticResultReceived places these items in front of each remote reply.
                    var callFlow = Concurrency.Callflow.CreateContinuation(GetRoleLocalDiagnostic(role));
                    yield return callFlow;
                    callFlow.EndContinuation();
                    response = callFlow.Result as DiagnosticResponse;

                    // Add role unit assistant guid to the list
                    try
                    {
                        // Adds only those information providers that are running Unit Assistant
                        // roles. Any failure of these queries is swallowed, so the role's own
                        // request still goes out.
                        entityQueryResult.AddRange(Entity.InformationProviders.Intersect(GetEntityGuidsFromRoleGuids(new List<Guid> { RoleGuids.UnitAssistant })));
                    }
                    catch (Exception) { }
                }
                else if (Entity.Type == EntityType.ServerAdmin2)
                {
                    entityQueryResult.Add(Guids.RoleModuleApplication);
                }
                else if (m_entityDiagnosticProviders.TryGetValue(Entity.Type, out var diagnosticProviderRoleTypes))
                {
                    // Example: a LicensePlateReader targets every running LicensePlateManagement
                    // role plus its own information providers. An Overlay targets only those
                    // roles.
                    entityQueryResult.AddRange(GetEntityGuidsFromRoleGuids(diagnosticProviderRoleTypes));

                    if (m_entityDiagnosticProvidersQueryOwnerRole.Contains(Entity.Type))
                        entityQueryResult.AddRange(Entity.InformationProviders);
                }
                else if (Entity.InformationProviders.Count > 0)
                {
                    entityQueryResult.AddRange(Entity.InformationProviders);
                }

                if (entityQueryResult.Any())
                {
                    // Queued before any result is appended. Dispatcher operations of the same
                    // priority run in order, so this clear takes effect before the replies below
                    // are added.
                    Dispatcher.BeginInvoke(new Action(ClearLogs));

                    foreach (var canDoDiagnostic in entityQueryResult)
                    {
                        if (canDoDiagnostic != Guid.Empty)
                        {
                            Exception ex = null;
                            var callback = new AsyncContinuation();
                            // `response` travels as the async state, and the yield waits for the
                            // callback before the reply is processed.
                            m_workspace.Proxy.RequestManager.BeginSendRequest(canDoDiagnostic, request, callback.Callback, response);
                            yield return callback;
                            try
                            {
                                // DiagnosticResultReceived handles send failures itself. Any
                                // exception that still escapes is turned into the not-available
                                // item below.
                                DiagnosticResultReceived(callback.CallbackValue);
                            }
                            catch (Exception e)
                            {
                                ex = e;
                            }

                            // RefreshLogs clears the collection first, so this item replaces
                            // everything shown so far for the entity.
                            if (ex != null
                            && (Entity == null
                                || !Entity.IsFederated) // Do not show unrechable gateway message if archive gateway is down
                                )
                            {
                                var noRoleResponse = new DiagnosticResponse();

                                noRoleResponse.LogItems.Add(new DiagnosticLogItem(TLanguage.GetString(9297), Result.NotAvailable, ex.Message));
                                Dispatcher.BeginInvoke(new Action(() => RefreshLogs(noRoleResponse.LogItems)));
                            }
                        }
                        else
                        {
                            // An empty GUID ends the loop here, so targets after it are never
                            // asked.
                            if (HealthReportQuery.IsSupportedType(Entity.Type))
                            {
                                UpdateWarnings(InitialPastDaysToQuery);
                            }
                            else
                            {
                                var reason = TLanguage.GetString(9241);
                                var noRoleResponse = new DiagnosticResponse();
                                noRoleResponse.LogItems.Add(new DiagnosticLogItem(reason, Result.NotAvailable, null));
                                // Invoke blocks the worker until the logs are replaced. Most other
                                // log updates in this class use BeginInvoke.
                                Dispatcher.Invoke(() => RefreshLogs(noRoleResponse.LogItems));
                            }
                            break;
                        }
                    }
                }
                else if (HealthReportQuery.IsSupportedType(Entity.Type))
                {
                    UpdateWarnings(InitialPastDaysToQuery);
                }
                else
                {
                    var reason = TLanguage.GetString(9241);
                    var noRoleResponse = new DiagnosticResponse();
                    noRoleResponse.LogItems.Add(new DiagnosticLogItem(reason, Result.NotAvailable, null));
                    Dispatcher.Invoke(() => RefreshLogs(noRoleResponse.LogItems));
                }

                // Queued after all other updates, so the maintenance item, whose message is the
                // maintenance end time, appears last.
                if (Entity != null && Entity.Maintenance.IsEnabled)
                {
                    var maintenanceLogItem = new DiagnosticLogItem(
                        EntityHelper.GetEntityMaintenanceEndTime(m_workspace, Entity), Result.NotAvailable, string.Empty);

                    Dispatcher.BeginInvoke(new Action(() => { m_logs.Add(maintenanceLogItem); }));
                }

                // Back on m_dispatcher to clear the running flag. InvalidateRequerySuggested makes
                // WPF re-evaluate CanExecute for commands that depend on it.
                yield return Concurrency.DispatcherContinuation.Switch(m_dispatcher);
                IsRunningDiagnostic = false;
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            }

            yield return new Concurrency.CallFlowReturn(response);
        }

        /// <summary>
        /// Does nothing when no entity is set. Example: one item with Result Success and message
        /// "X" produces "01) Success", "X", a blank line from the trailing \r\n plus AppendLine,
        /// the details if any, then another blank line. Errors from writing or opening are shown in
        /// a message box.
        /// </summary>
        public void SaveLogs(string filePath)
        {
            if (Entity != null)
            {
                try
                {
                    int count = 1;
                    var strb = new StringBuilder();
                    foreach (var item in m_logs)
                    {
                        var str = string.Format("{0:00}) {1}\r\n{2}\r\n",
                            count++,
                            item.Result,
                            item.Message);
                        strb.AppendLine(str);
                        if (!string.IsNullOrEmpty(item.Details))
                        {
                            strb.AppendLine(item.Details);
                        }
                        strb.AppendLine();
                    }
                    File.WriteAllText(filePath, strb.ToString());
                    // Process.Start with a file path opens it in the application associated with
                    // its extension.
                    Process.Start(filePath);
                }
                catch (Exception ex)
                {
                    EmoMessageBox.ShowException(ex);
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Issues two blocking queries. The first gets every role GUID; the second reloads those
        /// GUIDs with the Inactive and Enabled flags. It then keeps each role whose RoleType is in
        /// the given list and that is Running. The result is empty when none match.
        /// </summary>
        private List<Guid> GetEntityGuidsFromRoleGuids(List<Guid> diagnosticProviderRoleTypes)
        {
            var result = new List<Guid>();

            var roleQuery = new EntityTypeQuery();
            roleQuery.QueryTypeData.Add(EntityType.Role);
            var queryResult = m_workspace.Proxy.EntityManager.ExecuteEntityQuery(roleQuery);

            var entityQuery = new EntityGuidQuery();
            foreach (var value in queryResult.Results)
            {
                entityQuery.AddQuery(value, EntityType.Role, (ValidFlags.Inactive | ValidFlags.Enabled));
            }

            queryResult = m_workspace.Proxy.EntityManager.ExecuteEntityQuery(entityQuery);
            foreach (var value in queryResult.Results)
            {
                var role = m_workspace.Proxy.EntityManager.GetEntity<IBORole>(value);
                if (diagnosticProviderRoleTypes.Any(t => t.Equals(role.RoleType)) && role.Running)
                {
                    result.Add(value);
                }
            }
            return result;
        }

        /// <summary>
        /// Does nothing without a workspace proxy. Called once per result set by UpdateWarnings, so
        /// m_pastWarnings[0] stays the anchor across sets until a newer row replaces it. Rows more
        /// than one minute older than the anchor are dropped.
        /// </summary>
        private void AddResult(ReportQueryResultReceivedEventArgs e)
        {
            if (m_workspace == null || m_workspace.Proxy == null)
            {
                return;
            }

            var ds = (ReportDataSet)e.Result;

            var dt = ds.SynergisEvents;
            if (dt != null)
            {
                foreach (ReportDataSet.SynergisEventsRow row in dt.Rows)
                {
                    if (m_pastWarnings.Count > 0)
                    {
                        // A row more than one minute newer than the first kept row starts a new
                        // group: the list is cleared and holds only that row. With newest-first
                        // sorting, the list ends up holding the latest burst of warnings, e.g.
                        // rows at 10:05, 10:04:30 and 10:00 leave the 10:05 and 10:04:30 rows.
                        if (row.EventTimestamp > m_pastWarnings[0].EventTimestamp.Add(new TimeSpan(0, 0, 1, 0)))
                        {
                            m_pastWarnings.Clear();
                            m_pastWarnings.Add(row);
                        }
                        else if (row.EventTimestamp > m_pastWarnings[0].EventTimestamp.Subtract(new TimeSpan(0, 0, 1, 0)))
                        {
                            m_pastWarnings.Add(row);
                        }
                    }
                    else
                    {
                        m_pastWarnings.Add(row);
                    }
                }
            }
        }

        /// <summary>
        /// Skips items already in the collection. The role-local items are the same objects in
        /// every reply, so when several targets are asked they are added only once. Must run on the
        /// dispatcher thread.
        /// </summary>
        private void AddToLogs(IEnumerable<DiagnosticLogItem> logItems)
        {
            foreach (var item in logItems)
            {
                if (!m_logs.Contains(item))
                {
                    m_logs.Add(item);
                }
            }
        }

        /// <summary>
        /// Wrapped as a method so it can be queued as an Action.
        /// </summary>
        private void ClearLogs()
        {
            m_logs.Clear();
        }

        /// <summary>
        /// Ends one send. If that fails, it builds a single item from the inner exception message,
        /// or the outer message when there is none. Federated entities get a not-available notice
        /// instead of the unreachable-gateway failure. Role-local items from the async state are
        /// placed first; example: 2 local plus 3 remote items give the local 2, then the remote 3.
        /// </summary>
        private void DiagnosticResultReceived(IAsyncResult ar)
        {
            DiagnosticResponse response;
            DiagnosticResponse tmpResponse;

            try
            {
                response = m_workspace.Proxy.RequestManager.EndSendRequest<DiagnosticResponse>(ar);
            }
            catch (Exception ex)
            {
                response = new DiagnosticResponse();
                string str;
                if (ex.InnerException == null)
                {
                    str = ex.Message;
                }
                else
                {
                    str = ex.InnerException.Message;
                }

                if (Entity == null
                    || !Entity.IsFederated
                    )
                    response.LogItems.Add(new DiagnosticLogItem(TLanguage.GetString(9297), Result.Fail, str)); // Unreachable gateway
                else if (Entity != null
                    && Entity.IsFederated
                    )
                    response.LogItems.Add(new DiagnosticLogItem(TLanguage.GetString(17065), Result.NotAvailable, TLanguage.GetString(17066)));
            }


            tmpResponse = ar.AsyncState as DiagnosticResponse;
            if (tmpResponse != null)
            {
                // InsertRange at 0 keeps the local items in front of the remote ones.
                response.LogItems.InsertRange(0, tmpResponse.LogItems);
            }

            Dispatcher.BeginInvoke(new Action(() => { AddToLogs(response.LogItems); }));
        }

        /// <summary>
        /// Checks run in order: deprecated (Fail), disabled (NotAvailable), deleted (Fail), or else
        /// server assignment, server version and database details. earlyReturn only skips the last
        /// check of whether the role type is registered. A null role yields an empty response.
        /// </summary>
        private IEnumerator<Concurrency.IContinuation> GetRoleLocalDiagnostic(IBORole role)
        {
            var roleResponse = new DiagnosticResponse();

            bool earlyReturn = false;
            if (role != null)
            {
                var server = m_workspace?.Proxy;
                try
                {
                    //Verify deprecation
                    RoleDescriptor descriptor = RolesProvider.GetRoleDescriptor(role.RoleType, true);
                    if (descriptor != null && descriptor.Deprecated)
                    {
                        var deprecatedDef = GlobalTypes.GetExternalSystemDefinition(descriptor.RoleType);
                        roleResponse.LogItems.Add(new DiagnosticLogItem(string.Format(TLanguage.GetString(17964), TLanguage.GetString(deprecatedDef.NameResourceID)), Result.Fail, GetDeprecatedRoleString(descriptor)));
                        earlyReturn = true;
                    }
                    //Verify if role is not disabled
                    else if (role.Disabled)
                    {
                        roleResponse.LogItems.Add(new DiagnosticLogItem(TLanguage.GetString(5898), Result.NotAvailable, string.Empty));
                        earlyReturn = true;
                    }
                    //Verify if role is not deleted
                    else if (!role.Deleted)
                    {
                        // Server assignment is checked only when the role's descriptor allows
                        // execution, or when no descriptor or entity is found.
                        if (ServerDesignationSupported(((IBOEntity)role).EntityGuid))
                        {
                            // No current server gives one failure message when the role has no
                            // servers and another when it has servers but none is current. The
                            // version and database checks below still run, because earlyReturn
                            // gates only the final registration check.
                            if (role.CurrentServer == Guid.Empty)
                            {

                                if (role.RoleServers.Count == 0)
                                {
                                    roleResponse.LogItems.Add(new DiagnosticLogItem(TLanguage.GetString(2595), Result.Fail, string.Empty));
                                }
                                else
                                {
                                    roleResponse.LogItems.Add(new DiagnosticLogItem(TLanguage.GetString(7115), Result.Fail, string.Empty));
                                }

                                earlyReturn = true;
                            }
                            else
                            {
                                var assignedServer = string.Empty;
                                var server1 = server.EntityManager.GetEntity<IBOEntity>(role.CurrentServer);
                                if (server1 != null)
                                {
                                    assignedServer = server1.Name;
                                }
                                roleResponse.LogItems.Add(new DiagnosticLogItem(TLanguage.GetString(1538) + " - " + assignedServer, Result.Success, string.Empty));
                            }
                        }

                        // Adds one item per assigned server whose exact version is below the
                        // descriptor's minimum, formatted with the server name and the minimum
                        // version.
                        if (descriptor != null && descriptor.MinimumServerVersion != null && role.RoleServers.Count > 0)
                        {
                            foreach (var roleServer in role.RoleServers)
                            {
                                var server1 = server.EntityManager.GetEntity<IBOServer>(roleServer.Key);
                                if (server1 != null && server1.ExactVersion < descriptor.MinimumServerVersion)
                                {
                                    var result = string.Format(TLanguage.GetString(11647),
                                                                server1.Name,
                                                                descriptor.MinimumServerVersion);
                                    roleResponse.LogItems.Add(new DiagnosticLogItem(result, Result.NotAvailable, string.Empty));
                                }
                            }
                        }

                        // Database details are reported only when the proxy's application type is
                        // Server or SetupTool.
                        if (server.ApplicationType == ApplicationType.Server || server.ApplicationType == ApplicationType.SetupTool)
                        {
                            // Display database information
                            var config = ((IBOSupportDatabaseServiceClient)role).GetDatabaseConfiguration();
                            if (config != null)
                            {
                                var message = TLanguage.GetString(17657);
                                // Three exclusive cases: VM-assigned authentication, an empty
                                // database user, or a named database user. Each produces a Success
                                // item with a different suffix.
                                if (config.IsVmAssignedAuth())
                                {
                                    roleResponse.LogItems.Add(new DiagnosticLogItem(
                                        $"{message} : {TLanguage.GetString(17658)}",
                                        Result.Success, string.Empty));
                                }
                                else if (string.IsNullOrEmpty(config.DatabaseUser))
                                {
                                    roleResponse.LogItems.Add(new DiagnosticLogItem(
                                        $"{message} : {TLanguage.GetString(14541)}", Result.Success,
                                        string.Empty));
                                }
                                else
                                {
                                    roleResponse.LogItems.Add(new DiagnosticLogItem(
                                        $"{message} : {TLanguage.GetString(14542)}",
                                        Result.Success, string.Empty));
                                }
                            }

                            // Indicate that server certificate enforcement is off
                            if (config != null
                                && !string.IsNullOrEmpty(config.DatabaseName)
                                && !TSqlDatabaseHelper.IsServerProbablyLocal(config.DatabaseInstance, null)
                                && !config.EnforceServerCertificate)
                            {
                                roleResponse.LogItems.Add(new DiagnosticLogItem(
                                    TLanguage.GetString(18678),
                                    Result.NotAvailable, string.Empty));
                            }
                        }
                    }
                    else
                    {
                        roleResponse.LogItems.Add(new DiagnosticLogItem(TLanguage.GetString(1539), Result.Fail, string.Empty));
                        earlyReturn = true;
                    }

                    if (!earlyReturn)
                    {
                        if (RolesProvider.Contains(role.RoleType))
                        {
                            roleResponse.LogItems.Add(new DiagnosticLogItem(TLanguage.GetString(1540), Result.Success, string.Empty));
                        }
                        else
                        {
                            roleResponse.LogItems.Add(new DiagnosticLogItem(TLanguage.GetString(1541), Result.Fail, string.Empty));
                        }
                    }
                }
                catch (NullReferenceException)
                {
                    if (server != null && server.Login.IsLoggedOn)
                    {
                        throw;
                    }
                }
            }
            yield return new Concurrency.CallFlowReturn(roleResponse);
        }

        /// <summary>
        /// Only OmnicastFederation gets a detail text; every other deprecated role gets an empty
        /// string.
        /// </summary>
        private string GetDeprecatedRoleString(RoleDescriptor descriptor)
        {
            if (descriptor.RoleType == RoleGuids.OmnicastFederation)
            {
                return TLanguage.GetString(17965);
            }
            return string.Empty;
        }

        /// <summary>
        /// Replaces the whole collection. Callers queue it to the dispatcher thread.
        /// </summary>
        private void RefreshLogs(IEnumerable<DiagnosticLogItem> logItems)
        {
            m_logs.Clear();
            AddToLogs(logItems);
        }

        /// <summary>
        /// Returns true unless both the role entity and its descriptor are found and the
        /// descriptor's CanExecute is false.
        /// </summary>
        private bool ServerDesignationSupported(Guid role)
        {
            var roleEntity = m_workspace.Proxy.EntityManager.GetEntity<IBORole>(role);
            if (roleEntity != null)
            {
                var roleDisc = RolesProvider.GetRoleDescriptor(roleEntity.RoleType, true);
                if (roleDisc != null)
                {
                    return roleDisc.CanExecute;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs the report query synchronously by calling EndReportQuery right after
        /// BeginReportQuery. The list is reset even for unsupported types, which then return with
        /// nothing shown. The kept warnings then replace the logs, one item per row, with a
        /// localized event name as the message.
        /// </summary>
        private void UpdateWarnings(int pastDaysQueried)
        {
            m_pastWarnings = new List<ReportDataSet.SynergisEventsRow>();
            m_pastDaysQueried = pastDaysQueried;
            var entityGuid = Entity.EntityGuid;

            if (!HealthReportQuery.IsSupportedType(Entity.Type))
                return;

            var reportQuery = new HealthReportQuery(false);
            reportQuery.QueryEntities.Add(entityGuid, new ReportQueryBase.ReportQueryData(Entity.EntityGuid, Entity.Type));
            reportQuery.MaxResultsCount = MaximumWarningsCount;
            // The query covers the given number of days up to now in UTC, e.g. 20 days back from
            // the current time, with at most MaximumWarningsCount results, the latest ones.
            var beginTime = DateTime.UtcNow - new TimeSpan(m_pastDaysQueried, 0, 0, 0);
            reportQuery.TimeRange = new DataRange<DateTime>(beginTime, FieldRangeType.GreaterThan);
            reportQuery.SortOrder = SortingOption.NewestFirst;
            var async = m_workspace.Proxy.ReportManager.BeginReportQuery(reportQuery);
            var result = m_workspace.Proxy.ReportManager.EndReportQuery(async);

            // Each result set passes through AddResult, which keeps only the newest burst of rows.
            foreach (var resultReady in result.Results)
            {
                AddResult(new ReportQueryResultReceivedEventArgs { Result = resultReady.Result });
            }

            var response = new DiagnosticResponse();
            foreach (var row in m_pastWarnings)
            {
                // Converted to local time for the details text, which reads "date : event name".
                var date = row.EventTimestamp.ToLocalTime();
                var header = TLanguage.GetString(EventBuilder.GetName((EventType)row.EventType));
                var details = string.Format("{0} : {1}", date, header);
                response.LogItems.Add(new DiagnosticLogItem(header, Result.NotAvailable, details));
            }

            Dispatcher.BeginInvoke(new Action(() => { RefreshLogs(response.LogItems); }));
        }

        #endregion
    }
}
