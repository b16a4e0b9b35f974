/*
 * Defines the report of patroller logins and logouts, with its filter and its result. Execute
 * turns the filter into a query that includes the chosen patroller, a flattened time range and the
 * users resolved to entity types. The query is then started and its cookie is stored. The result
 * renames the returned date, user, login and logout columns to the field names that BuildField and
 * InsertDefaultFields use, so those columns get their UTC time converters.
 */
using Lantedor.Synergis.Common.Interfaces.Query;
using System;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Reporting;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.LicensePlateManagement.Resources.Images;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.Filters;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.Fields;
using LargeImage = Lantedor.LicensePlateManagement.Resources.Images.LargeImage;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    ///     Logins per patroller report.
    /// </summary>
    [FeatureAvailability("CEDE2FB6-22DE-4C6B-BA46-D8CF173F1FC4")]
    [Synergis.Common.Enumerations.PrivilegeSecurity("{ca036ede-0384-4005-85f1-3e80a8e4e73f}")]
    [DrillDown(EntityType.Patroller)]
    [ReportPageLayout(PageLayout.Transposed)]
    [ExportFullReport(true)]
    [Report("{8B07CD10-11DB-45b5-BF00-8687E2397DF5}", 4642, "{789E8929-5211-47bc-B834-2F27513D332C}",
        SmallImage.Laptop, LargeImage.Patroller, 3655, 7054, TechnologyType.Diagnostics)]
    public class LoginsPerPatrollerReport : AutoVuReport
    {
        #region Static Fields

        /// <summary>
        /// Used as both the field name and the renamed column name, which ties BuildField to the
        /// result's renaming.
        /// </summary>
        public const string LoginTime = "LoginTime";
        public const string LogoutTime = "LogoutTime";

        #endregion

        #region Constructors

        public LoginsPerPatrollerReport()
        {

        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Build a field object for a given field name.
        /// </summary>
        /// <param name="workspace">The parent workspace.</param>
        /// <param name="fieldName">The name of the field.</param>
        /// <returns>A matching field object or null if the field name is not found.</returns>
        public static Field BuildField(IWorkspace workspace, string fieldName)
        {
            // Unknown names return null, so CreateField can fall back to the base field.
            Field field = null;
            switch (fieldName)
            {
                case LoginTime:
                    // Each time field uses the same converter object for both display and print.
                    field = new Field(LoginTime, typeof(DateTime), true, 4660);
                    field.DisplayValueConverter = field.PrintValueConverter = new UtcTimeToStringConverter(workspace, LoginTime);
                    break;
                case LogoutTime:
                    field = new Field(LogoutTime, typeof(DateTime), true, 4661);
                    field.DisplayValueConverter = field.PrintValueConverter = new UtcTimeToStringConverter(workspace, LogoutTime);
                    break;
                case "EventTimestamp":
                    field = new Field("EventTimestamp", typeof(DateTime), true, 1821);
                    field.DisplayValueConverter = field.PrintValueConverter = new UtcTimeToStringConverter(workspace, LogoutTime, false);
                    break;
            }

            return field;
        }

        /// <summary>
        ///     Override default field creation.
        /// </summary>
        public override IField CreateField(string fieldName)
        {
            // Fields defined here take precedence over the base fields of the same name.
            var field = BuildField(Workspace, fieldName);
            return field ?? base.CreateField(fieldName);
        }

        /// <summary>
        ///     Execute report query.
        /// </summary>
        public override void Execute()
        {
            // Runs base setup first, so ReportQuery is available before it is cast and filled.
            base.Execute();

            var filter = Filter as LoginsPerPatrollerReportFilter;
            var query = ReportQuery as LoginRecorderPerPatrollerQuery;
            // Adds the patroller criteria to the query before the single patroller id is chosen.
            AddEntityToQuery(filter.Patroller, query);


            // Set the patroller Id field if a patroller is specifed as the criteria
            // NOTE: old mobiles can only export data for ONE patroller
            if (filter.Patroller?.IncludedEntities?.Any() == true)
            {
                // Only the first included patroller is sent as the id.
                query.PatrollerId = filter.Patroller.IncludedEntities[0];
            }

            if (filter.TimeRange != null)
            {
                // Sent only when the filter has a time range. The constructor gives the filter one
                // by default.
                query.TimeRange = FlattenTime(filter.TimeRange);
            }

            if (filter.Users != null)
            {
                foreach (var guid in filter.Users.IncludedEntities)
                {
                    var entity = Proxy.EntityManager.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity>(guid);

                    if (entity != null)
                    {
                        // Users whose guid does not resolve to an entity are skipped. The rest are
                        // added with their entity type.
                        query.AddEntityToQuery(guid, entity.Type);
                    }
                }
            }

            // The returned cookie identifies this running query.
            Cookie = Proxy.ReportManager.BeginReportQuery(query, Timeout);
        }

        #endregion

        #region Private Methods

        protected override ReportFilterBase CreateReportFilter()
        {
            return new LoginsPerPatrollerReportFilter();
        }

        protected override IQuery CreateReportQuery()
        {
            var filter = Filter as LoginsPerPatrollerReportFilter;
            var currentUser = Proxy.EntityManager.CurrentUser;
            // Device time zones are used only when the current user enables them and the filter
            // has an absolute time range.
            return new LoginRecorderPerPatrollerQuery(
                currentUser.QueryUsingDeviceTimeZones
                && filter != null
                && filter.TimeRange != null
                && filter.TimeRange.IsAbsolute)
            {
                MaxResultsCount = MaximumResultCount == -1 ? -1 : MaximumResultCount + 1
            };
        }

        protected override ReportResultBase CreateReportResult()
        {
            return new LoginsPerPatrollerReportResult();
        }

        /// <summary>
        /// The default columns, in the order they are inserted.
        /// </summary>
        protected override void InsertDefaultFields()
        {
            InsertField("EventTimestamp");
            InsertField("UserGuid", false);
            InsertField("UserName");
            InsertField(LoginTime);
            InsertField(LogoutTime);
        }

        protected override void MergeQueryResult(Common.Interfaces.DatastoreProxy.EventArgs.ReportQueryResultReceivedEventArgs e)
        {
            var autoVuDataset = (AutoVuDataSet)e.Result;
            var report = autoVuDataset.LoginRecorderPerPatrollerReport;
            // Results that lack this table are ignored.
            if (report == null)
            {
                return;
            }

            // The table is disposed once it has been merged into the result.
            Result.MergeResult(report);
            report.Dispose();
        }

        #endregion
    }

    /// <summary>
    ///     Logins per patroller report filter.
    /// </summary>
    [XmlRoot]
    public class LoginsPerPatrollerReportFilter : AutoVuReportFilter
    {
        #region Constructors

        public LoginsPerPatrollerReportFilter()
        {
            // Starts with an empty time range, so Execute always has one unless it is replaced
            // with null.
            TimeRange = new DateTimeCriteria();
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets the patroller.
        /// </summary>
        [XmlElement(IsNullable = false)]
        [ReportFilter(4235, true, typeof(EntityFilter), 0, new object[] { typeof(PatrollerFilterConfig) })]
        [DefaultFilter]
        public EntityCriteria Patroller
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the time range.
        /// </summary>
        [XmlElement(IsNullable = false)]
        [ReportFilter(685, true, typeof(DateTimeFilter))]
        public DateTimeCriteria TimeRange
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the users.
        /// </summary>
        /// <value>The users.</value>
        [XmlElement(IsNullable = true)]
        [ReportFilter(150, false, typeof(EntityFilter), EntityType.Role, EntityType.User, EntityFilter.Flags.Leaves, WarningMode.None)]
        public EntityCriteria Users
        {
            get;
            set;
        }

        #endregion
    }

    /// <summary>
    ///     Logins per patroller report.
    /// </summary>
    public class LoginsPerPatrollerReportResult : AutoVuReportResult
    {
        #region Private Methods

        /// <summary>
        ///     Rename the columns that needs to be.
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="dataColumn"></param>
        protected override void RenameColumn(DataTable dataTable, DataColumn dataColumn)
        {
            // The first argument is checked for null before any column is read.
            if (dataTable == null)
            {
                throw new ArgumentNullException(nameof(dataTable));
            }

            // Other tables keep the base naming.
            var report = dataTable as AutoVuDataSet.LoginRecorderPerPatrollerReportDataTable;
            if (report == null)
            {
                base.RenameColumn(dataTable, dataColumn);
                return;
            }

            var oldColumnName = dataColumn.ColumnName;
            // Maps the date column to EventTimestamp, the name BuildField gives a converter. The
            // user, login and logout columns map the same way. Any other column of this table
            // keeps its name.
            if (oldColumnName == report.DateColumn.ColumnName)
            {
                dataColumn.ColumnName = "EventTimestamp";
                return;
            }
            if (oldColumnName == report.UserIdColumn.ColumnName)
            {
                dataColumn.ColumnName = "UserGuid";
                return;
            }
            if (oldColumnName == report.LoginColumn.ColumnName)
            {
                dataColumn.ColumnName = LoginsPerPatrollerReport.LoginTime;
                return;
            }
            if (oldColumnName == report.LogoutColumn.ColumnName)
            {
                dataColumn.ColumnName = LoginsPerPatrollerReport.LogoutTime;
            }
        }

        #endregion
    }
}
