// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportBase (a report of the report task: its fields, filter, query and result).
using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Query;
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Reporting
{
    public abstract class ReportBase : IReport, IDisposable
    {
        private ReportFilterBase m_filter;

        public IWorkspace Workspace { get; private set; }

        /// <summary>The report's filter, made on first use.</summary>
        public ReportFilterBase Filter
        {
            get
            {
                if (m_filter == null && (m_filter = CreateReportFilter()) != null)
                    m_filter.Report = this;
                return m_filter;
            }
        }

        /// <summary>The result of the last run (null before the first).</summary>
        public ReportResultBase Result { get; private set; }

        /// <summary>Whether the run exports the whole report (not only the rows shown).</summary>
        public bool IsExportFullReport { get; set; }

        public event EventHandler Started;

        public event EventHandler<ReportCompletedEventArg> Completed;

        public virtual void Initialize(IWorkspace workspace)
        {
            Guard.ArgumentNotNull(workspace, nameof(workspace));
            Workspace = workspace;
            InsertDefaultFields();
            InsertDefaultCommands();
        }

        /// <summary>Runs the report: a new result, the query made from the filter, then Started.</summary>
        public virtual void Execute()
        {
            if (Result == null)
            {
                Result = CreateReportResult();
                Result?.Initialize(this);
            }
            Query = CreateReportQuery();
            Started?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The query of the last run.</summary>
        public IQuery Query { get; private set; }

        protected void OnCompleted(bool success, bool cancelled) => OnCompleted(new ReportCompletedEventArg(success, cancelled));

        protected virtual void OnCompleted(ReportCompletedEventArg e) => Completed?.Invoke(this, e);

        public virtual bool RetrieveRequiredReason() => true;

        protected abstract ReportFilterBase CreateReportFilter();

        protected abstract IQuery CreateReportQuery();

        protected abstract ReportResultBase CreateReportResult();

        protected virtual void InsertDefaultFields()
        {
        }

        protected virtual void InsertDefaultCommands()
        {
        }

        /// <summary>Merges one answer of the query into the result.</summary>
        protected virtual void MergeQueryResult(ReportQueryResultReceivedEventArgs e)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Result?.Dispose();
            }
        }

        /// <summary>The report's fields (its columns), by name.</summary>
        public IFieldCollection Fields { get; } = new ReportFieldCollection();

        public bool ContainsField(string fieldName) => Fields.Contains(fieldName);

        /// <summary>A new field of that name (null when the report has none of that name).</summary>
        public virtual IField CreateField(string fieldName) => null;

        /// <summary>The report's field of that name, or null.</summary>
        public virtual IField GetField(string fieldName) => Fields[fieldName];

        /// <summary>What printing the report offers.</summary>
        public virtual ReportPrintCapabilities PrintCapabilities => new ReportPrintCapabilities { HasFullResolutionImages = SupportsImages };

        /// <summary>Whether the report shows images.</summary>
        protected virtual bool SupportsImages => false;

        public virtual bool CanShowStatisticsReport => false;

        public virtual bool SupportMap => false;

        public virtual bool SupportCharts => true;

        private readonly System.Collections.Generic.List<ReportCommand> m_commands = new System.Collections.Generic.List<ReportCommand>();

        /// <summary>The commands the report offers on its selected rows.</summary>
        public System.Collections.Generic.IReadOnlyList<ReportCommand> Commands => m_commands;

        protected void AddCommand(ReportCommand command)
        {
            Guard.ArgumentNotNull(command, nameof(command));
            m_commands.Add(command);
        }

        protected virtual void OnCommandRemoveCanExecute(object sender, ReportCommandCanExecuteEventArgs e)
        {
        }

        protected virtual void OnCommandRemoveExecuted(object sender, ReportCommandExecutedEventArgs e)
        {
        }

        /// <summary>Stops the run under way.</summary>
        public virtual void Cancel()
        {
            OnCompleted(false, true);
        }

        /// <summary>Whether an answer with this cookie belongs to the run under way.</summary>
        protected virtual bool VerifyCookie(int cookie) => cookie == Cookie;

        /// <summary>The datastore proxy of the workspace the report runs in (null before Initialize).</summary>
        public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy Proxy => Workspace?.Proxy;

        /// <summary>The query of the last run as a report query (null when the report's query is of another kind).</summary>
        public Lantedor.Sentinel.Common.DataSet.ReportQuery.ReportQueryBase ReportQuery => Query as Lantedor.Sentinel.Common.DataSet.ReportQuery.ReportQueryBase;

        /// <summary>The id the proxy gave the query under way (0: none).</summary>
        public int Cookie { get; set; }

        /// <summary>How long the proxy waits for the query's answers.</summary>
        public TimeSpan Timeout { get; set; } = TimeSpan.FromMinutes(5);

        /// <summary>The most rows the report shows (-1: no limit).</summary>
        public int MaximumResultCount { get; set; } = -1;

        /// <summary>The count of rows the query found in all (null until a count is received).</summary>
        public int? TotalCount { get; set; }

        /// <summary>Whether the run asks only for the count of rows, not the rows.</summary>
        public bool IsReportCountOnly { get; set; }

        /// <summary>The user whose rights the query runs under (empty: the logged-on user).</summary>
        public Guid UserToImpersonate { get; set; }

        /// <summary>Adds the report's field of that name (made by CreateField) at the end of its fields; nothing when the name is already there or has no field.</summary>
        /// <param name="isVisible">Whether the column is shown by default.</param>
        /// <param name="isImage">Whether the column holds an image (loaded on demand).</param>
        protected IField InsertField(string fieldName, bool isVisible = false, bool isImage = false)
        {
            if (Fields.Contains(fieldName))
            {
                return Fields[fieldName];
            }
            var field = CreateField(fieldName);
            if (field == null)
            {
                return null;
            }
            field.IsVisible = isVisible;
            Fields.Add(field);
            if (isImage)
            {
                m_imageFields.Add(field.Name);
            }
            return field;
        }

        private readonly System.Collections.Generic.HashSet<string> m_imageFields = new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Whether the field was inserted as an image column.</summary>
        public bool IsImageField(string fieldName) => fieldName != null && m_imageFields.Contains(fieldName);

        private readonly System.Collections.Generic.List<ReportQueryError> m_errors = new System.Collections.Generic.List<ReportQueryError>();

        /// <summary>The errors gathered during the run, not yet raised.</summary>
        public System.Collections.Generic.IReadOnlyList<ReportQueryError> Errors => m_errors;

        /// <summary>Raised for each error the run reports to the user.</summary>
        public event EventHandler<ReportQueryError> ErrorThrown;

        protected void ClearErrors() => m_errors.Clear();

        protected void AppendError(ReportQueryError error)
        {
            Guard.ArgumentNotNull(error, nameof(error));
            m_errors.Add(error);
        }

        /// <summary>Raises the gathered errors, then forgets them.</summary>
        protected void ThrowErrorsIfAny()
        {
            var errors = m_errors.ToArray();
            m_errors.Clear();
            foreach (var error in errors)
            {
                ThrowError(error);
            }
        }

        protected void ThrowError(ReportQueryError error)
        {
            Guard.ArgumentNotNull(error, nameof(error));
            ErrorThrown?.Invoke(this, error);
        }

        /// <summary>Called when the query did not answer in time: raises a timeout error.</summary>
        protected virtual void OnTimeout()
        {
            ThrowError(new ReportQueryError(Lantedor.Sentinel.Common.Config.Enumerations.Severity.Warning, ReportError.Timeout, string.Empty, new System.Collections.Generic.List<SubReportQueryResult>()));
        }

        /// <summary>Adds a field for each custom field of that entity type shown in reports (those the report can make a field of).</summary>
        protected void AddCorrespondingCustomFields(Lantedor.Synergis.Common.Enumerations.EntityType entityType)
        {
            if (Proxy == null)
            {
                return;
            }
            foreach (var customField in Lantedor.Platform.Common.Core.CustomFields.CustomFieldHelper.GetRelatedCustomFields(Proxy, entityType))
            {
                if (customField.ShowInReports)
                {
                    InsertField(Lantedor.Platform.Common.Core.CustomFields.CustomFieldHelper.GetCustomFieldUniqueColumnName(customField, entityType));
                }
            }
        }

        /// <summary>Why the user generates the report (asked when the system requires a reason).</summary>
        public string GenerationReason { get; set; }

        /// <summary>The mode the report's query runs in.</summary>
        public Lantedor.Synergis.Common.Enumerations.ReportQueryMode QueryMode { get; set; }
    

        /// <summary>Adds a field the report made itself at the end of its fields; nothing when its name is already there.</summary>
        protected IField InsertField(IField field)
        {
            if (field == null || Fields.Contains(field.Name))
            {
                return field == null ? null : Fields[field.Name];
            }
            Fields.Add(field);
            return field;
        }
    }
}
