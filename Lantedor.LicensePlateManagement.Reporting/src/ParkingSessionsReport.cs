/*
 * Searches parking sessions and shows them in a report grid. Execute copies the values of a
 * ParkingSessionsFilter into a ParkingSessionQuery, starts it through the proxy's report manager,
 * and MergeQueryResult folds each returned ParkingSessions table into Result. Columns come from
 * the static BuildField, which hands names it does not know to ProxyReport; a null from there lets
 * the report's field creation fall back to the base report. Two commands, enforce and force close,
 * are created in InsertDefaultCommands. Each is enabled from the selected rows'
 * ParkingSessionState and a user privilege, and both end in ProcessSessions, which shows a
 * confirmation dialog before posting the report action. Dispose detaches the handlers that
 * InsertDefaultCommands attached.
 */
namespace Lantedor.Synergis.Reporting.AutoVu
{
    using Lantedor.Synergis.Common.Interfaces.Query;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Lantedor.Collections.Generic;
    using Lantedor.LicensePlateManagement.DataSet;
    using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
    using Lantedor.Platform.Windows.Controls.Filters;
    using Lantedor.Synergis.Common.Config.Enumerations;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Sentinel.Common.DataSet;
    using Lantedor.Sentinel.Common.Enumerations;
    using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Sentinel.Resources;
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    using Lantedor.Synergis.Common.Interfaces.Reporting;
    using Lantedor.Synergis.Windows;
    using Lantedor.Synergis.Windows.Data.Converters;
    using Lantedor.Synergis.Reporting.AutoVu.Converters;
    using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;
    using System.Data;
    using System.Linq;
    using Lantedor.Synergis.Reporting.Converters;
    using Lantedor.Synergis.Reporting.Templates;
    using Lantedor.Synergis.Windows.Data.Fields;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
    using Lantedor.Synergis.Reporting.AutoVu.Filters;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// Represents the report to search for parking sessions.
    /// </summary>
    [Report("{37530855-3207-4326-8BC1-C364841EE126}", 13151, "{789E8929-5211-47bc-B834-2F27513D332C}", Images.SmallImage.ParkingSessions, Images.LargeImage.ParkingSessions, 3635, 13243, TechnologyType.AutoVu)]
    [ReportPageLayout(PageLayout.Landscape)]
    [ExportFullReport(true)]
    [FeatureAvailabilityAttribute("105E19B3-5BC4-4DBA-8AC2-1700367662EC")]
    [PrivilegeSecurityAttribute("{FDD35074-4638-4676-BDC6-BC25892C1DE3}")]
    [DrillDown(EntityType.ParkingZone)]
    [DrillDown(EntityType.RegionOfInterest, 4)]
    [DrillDown(EntityType.PermitRule)]
    public class ParkingSessionsReport : ParkingZoneReport
    {
        /// <summary>
        /// Force-close command; stays null until InsertDefaultCommands runs, which is why Dispose
        /// checks it before detaching handlers.
        /// </summary>
        private ReportCommand m_closeCommand;
        /// <summary>
        /// Enforce command; stays null until InsertDefaultCommands runs, so Dispose has to
        /// null-check it as well.
        /// </summary>
        private ReportCommand m_enforceCommand;

        #region Destructor

        /// <summary>
        /// This method is called by the report manager to release resources.
        /// </summary>
        /// <param name="disposing">if set to <c> false</c> only the unmanaged resources will be released
        ///                                        The unmanaged resources must be released regardless of the parm value.</param>
        protected override void Dispose(bool disposing)
        {
            // The base disposal runs first, and the handlers are detached afterwards. The null
            // checks below cover a report that is disposed before InsertDefaultCommands ever
            // created the commands.
            base.Dispose(disposing);

            if (m_enforceCommand != null)
            {
                // These are the same method-group delegates that InsertDefaultCommands added, so
                // removing them drops the references that the command events hold to this report.
                m_enforceCommand.EvaluateCanExecute -= OnCommandEnforceCanExecute;
                m_enforceCommand.Executed -= OnCommandEnforceExecuted;
            }

            if (m_closeCommand != null)
            {
                m_closeCommand.EvaluateCanExecute -= OnCommandForceCloseSessionsCanExecute;
                m_closeCommand.Executed -= OnCommandForceCloseSessionsExecute;
            }
        }

        /// <summary>
        /// Evaluates if Enforce image button is valid.
        /// </summary>
        protected void OnCommandEnforceCanExecute(object sender, ReportCommandCanExecuteEventArgs e)
        {
            // Any returns false on an empty selection, so nothing selected means disabled. A
            // selection that mixes violating and other rows still enables the command, and the
            // execute handler then keeps only the violating rows.
            bool inViolation = e.SelectedRows.Any(row => SessionInViolation(row));
            // Besides a violating row, the user needs the UpdateInlotViolations privilege. The
            // command also stays disabled while the inherited m_needsRefresh flag is set.
            e.CanExecute = inViolation && Workspace.Privileges.HasPrivilege(Privilege.UpdateInlotViolations) && !m_needsRefresh;
        }

        /// <summary>
        /// Execute report action opening the action confirmation dialog.
        /// </summary>
        protected void OnCommandEnforceExecuted(object sender, ReportCommandExecutedEventArgs e)
        {
            // The selection is filtered with the same predicate as the can-execute check. For
            // example, if three rows are selected and only one has state InViolation, only that
            // row reaches the dialog, with isViolation true.
            ProcessSessions(e.SelectedRows.Where(row => SessionInViolation(row)), true);
        }

        /// <summary>
        /// Evaluates if forced close button is valid.
        /// </summary>
        protected void OnCommandForceCloseSessionsCanExecute(object sender, ReportCommandCanExecuteEventArgs e)
        {
            // SessionCompleted is true for every state other than Active, so rows in violation
            // also count as closable here.
            bool hasSessionCompleted = e.SelectedRows.Any(row => SessionCompleted(row));
            // Force close requires the ForceCloseParkingSessions privilege and is likewise blocked
            // while m_needsRefresh is set.
            e.CanExecute = hasSessionCompleted && Workspace.Privileges.HasPrivilege(Privilege.ForceCloseParkingSessions) && !m_needsRefresh;
        }

        /// <summary>
        /// Execute report action for forced close.
        /// </summary>
        protected void OnCommandForceCloseSessionsExecute(object sender, ReportCommandExecutedEventArgs e)
        {
            // Only non-Active rows are passed on, and isViolation false puts the dialog in its
            // close mode rather than its enforce mode.
            ProcessSessions(e.SelectedRows.Where(row => SessionCompleted(row)), false);
        }

        #endregion

        #region Build Field and CreateField

        /// <summary>
        /// Builds the field.
        /// </summary>
        /// <param name="workspace">The report workspace.</param>
        /// <param name="fieldName">Name of the field.</param>
        public static IField BuildField(IWorkspace workspace, string fieldName)
        {
            // Every switch case assigns field. Only the default case can leave it null, when
            // ProxyReport returns null or an IField that is not a Field.
            Field field;
            switch (fieldName)
            {
                // The two entity-reference columns are typed as string and shown through an entity
                // data template. For printing, each uses an EntityGuidToNameConverter built for
                // the same field name, which has to be initialized with the workspace before it is
                // assigned.
                case "ParkingZone":
                    {
                        var template = ReportHelper.BuildEntityDataTemplate(workspace, "ParkingZone");
                        field = new Field("ParkingZone", typeof(string), true, 13005, template);
                        var converter = new EntityGuidToNameConverter("ParkingZone");
                        converter.Initialize(workspace);
                        field.PrintValueConverter = converter;
                        break;
                    }
                case "ParkingZoneRuleId":
                    {
                        var template = ReportHelper.BuildEntityDataTemplate(workspace, "ParkingZoneRuleId");
                        field = new Field("ParkingZoneRuleId", typeof(string), true, 13008, template);
                        var converter = new EntityGuidToNameConverter("ParkingZoneRuleId");
                        converter.Initialize(workspace);
                        field.PrintValueConverter = converter;
                        break;
                    }
                case "ParkingSession":
                    // The session id column is built from only its name, its Guid type and a false
                    // flag, with no resource number or template, unlike every other case here.
                    field = new Field("ParkingSession", typeof(Guid), false);
                    break;
                case "ParkingSessionEntranceRead":
                    field = new Field("ParkingSessionEntranceRead", typeof(string), true, 13135);
                    break;
                case "ParkingSessionEntranceContextImage":
                    // The four image columns are displayed as ImageSource through the named data
                    // template and start 40 wide. PrintedType declares byte[], so the printed type
                    // differs from the displayed one.
                    field = new Field("ParkingSessionEntranceContextImage", typeof(ImageSource), true, 13136, "EntryContextImgDataTemplate")
                    {
                        InitialWidth = 40,
                        IsImage = true,
                        PrintedType = typeof(byte[])
                    };
                    break;
                case "ParkingSessionEntranceLprImage":
                    field = new Field("ParkingSessionEntranceLprImage", typeof(ImageSource), true, 13137, "EntryPlateImgDataTemplate")
                    {
                        InitialWidth = 40,
                        IsImage = true,
                        PrintedType = typeof(byte[])
                    };
                    break;
                case "ParkingSessionExitRead":
                    field = new Field("ParkingSessionExitRead", typeof(string), true, 13138);
                    break;
                case "ParkingSessionExitContextImage":
                    field = new Field("ParkingSessionExitContextImage", typeof(ImageSource), true, 13139, "ExitContextImgDataTemplate")
                    {
                        InitialWidth = 40,
                        IsImage = true,
                        PrintedType = typeof(byte[]),
                    };
                    break;
                case "ParkingSessionExitLprImage":
                    field = new Field("ParkingSessionExitLprImage", typeof(ImageSource), true, 13140, "ExitPlateImgDataTemplate")
                    {
                        InitialWidth = 40,
                        IsImage = true,
                        PrintedType = typeof(byte[])
                    };
                    break;
                case "ParkingSessionStartTimestamp":
                    {
                        // All seven timestamp columns follow this pattern. Display goes through a
                        // DateTimeTemplateCtl template and printing through a
                        // UtcTimeToStringConverter, both keyed on the same field name; the cases
                        // differ only in name and resource number.
                        var template = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, "ParkingSessionStartTimestamp");
                        field = new Field("ParkingSessionStartTimestamp", typeof(DateTime), true, 13119, template);
                        field.PrintValueConverter = new UtcTimeToStringConverter(workspace, "ParkingSessionStartTimestamp");
                        break;
                    }
                case "ParkingSessionCompletedTimestamp":
                    {
                        var template = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, "ParkingSessionCompletedTimestamp");
                        field = new Field("ParkingSessionCompletedTimestamp", typeof(DateTime), true, 13120, template);
                        field.PrintValueConverter = new UtcTimeToStringConverter(workspace, "ParkingSessionCompletedTimestamp");
                        break;
                    }
                case "ParkingSessionViolationTimestamp":
                    {
                        var template = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, "ParkingSessionViolationTimestamp");
                        field = new Field("ParkingSessionViolationTimestamp", typeof(DateTime), true, 13122, template);
                        field.PrintValueConverter = new UtcTimeToStringConverter(workspace, "ParkingSessionViolationTimestamp");
                        break;
                    }
                case "ParkingSessionEnforcedTimestamp":
                    {
                        var template = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, "ParkingSessionEnforcedTimestamp");
                        field = new Field("ParkingSessionEnforcedTimestamp", typeof(DateTime), true, 13123, template);
                        field.PrintValueConverter = new UtcTimeToStringConverter(workspace, "ParkingSessionEnforcedTimestamp");
                        break;
                    }
                case "ParkingSessionConvenienceTimeTimestamp":
                    {
                        var template = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, "ParkingSessionConvenienceTimeTimestamp");
                        field = new Field("ParkingSessionConvenienceTimeTimestamp", typeof(DateTime), true, 13128, template);
                        field.PrintValueConverter = new UtcTimeToStringConverter(workspace, "ParkingSessionConvenienceTimeTimestamp");
                        break;
                    }
                case "ParkingSessionGracePeriodTimestamp":
                    {
                        var template = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, "ParkingSessionGracePeriodTimestamp");
                        field = new Field("ParkingSessionGracePeriodTimestamp", typeof(DateTime), true, 13130, template);
                        field.PrintValueConverter = new UtcTimeToStringConverter(workspace, "ParkingSessionGracePeriodTimestamp");
                        break;
                    }
                case "ParkingSessionPaidTimestamp":
                    {
                        var template = new GenericReportingDataTemplate<DateTimeTemplateCtl>(workspace, "ParkingSessionPaidTimestamp");
                        field = new Field("ParkingSessionPaidTimestamp", typeof(DateTime), true, 13129, template);
                        field.PrintValueConverter = new UtcTimeToStringConverter(workspace, "ParkingSessionPaidTimestamp");
                        break;
                    }
                case "ParkingSessionTotalDuration":
                    field = new Field("ParkingSessionTotalDuration", typeof(TimeSpan), true, 13132);
                    // Duration columns are TimeSpan values. Display and print each get their own
                    // SessionDurationToStringConverter instance, built from fieldName, which
                    // equals the case label.
                    field.DisplayValueConverter = new SessionDurationToStringConverter(fieldName);
                    field.PrintValueConverter = new SessionDurationToStringConverter(fieldName);
                    break;
                case "ParkingSessionViolationDuration":
                    field = new Field("ParkingSessionViolationDuration", typeof(TimeSpan), true, 13126);
                    field.DisplayValueConverter = new SessionDurationToStringConverter(fieldName);
                    field.PrintValueConverter = new SessionDurationToStringConverter(fieldName);
                    break;
                case "ParkingSessionEnforcedDuration":
                    field = new Field("ParkingSessionEnforcedDuration", typeof(TimeSpan), true, 13127);
                    field.DisplayValueConverter = new SessionDurationToStringConverter(fieldName);
                    field.PrintValueConverter = new SessionDurationToStringConverter(fieldName);
                    break;
                case "ParkingSessionConvenienceDuration":
                    field = new Field("ParkingSessionConvenienceDuration", typeof(TimeSpan), true, 13124);
                    field.DisplayValueConverter = new SessionDurationToStringConverter(fieldName);
                    field.PrintValueConverter = new SessionDurationToStringConverter(fieldName);
                    break;
                case "ParkingSessionGracePeriodDuration":
                    field = new Field("ParkingSessionGracePeriodDuration", typeof(TimeSpan), true, 13131);
                    field.DisplayValueConverter = new SessionDurationToStringConverter(fieldName);
                    field.PrintValueConverter = new SessionDurationToStringConverter(fieldName);
                    break;
                case "ParkingSessionPaidDuration":
                    field = new Field("ParkingSessionPaidDuration", typeof(TimeSpan), true, 13125);
                    field.DisplayValueConverter = new SessionDurationToStringConverter(fieldName);
                    field.PrintValueConverter = new SessionDurationToStringConverter(fieldName);
                    break;
                case "ParkingSessionState":
                    field = new Field("ParkingSessionState", typeof(int), true, 13150);
                    // The state is stored as an int and rendered as SessionState text.
                    // SessionCompleted and SessionInViolation read this same raw int from the row.
                    field.DisplayValueConverter = new EnumToTextConverter<SessionState>();
                    field.PrintValueConverter = new EnumToTextConverter<SessionState>();
                    break;
                case "ParkingSessionStateReason":
                    field = new Field("ParkingSessionStateReason", typeof(int), true, 13514);
                    // The state reason is also stored as an int, but it is rendered through the
                    // ParkingSessionEventSubType enum, the same type Execute reads from the
                    // StateReason filter.
                    field.DisplayValueConverter = new EnumToTextConverter<ParkingSessionEventSubType>();
                    field.PrintValueConverter = new EnumToTextConverter<ParkingSessionEventSubType>();
                    break;
                default:
                    // Any unrecognized name is delegated to ProxyReport. The as-cast turns a
                    // non-Field result into null instead of throwing.
                    field = ProxyReport.BuildField(workspace, fieldName) as Field;
                    break;
            }
            // A null return lets the report's field creation fall back to the base report's own
            // field.
            return field;
        }

        /// <summary>
        /// Creates the field based on the stored name.
        /// </summary>
        /// <param name="fieldName">The name of the field.</param>
        /// <returns>The field built based on the given name.</returns>
        public override IField CreateField(string fieldName)
        {
            // Overrides ParkingzoneReport field creation.
            return BuildField(this.Workspace, fieldName) ?? base.CreateField(fieldName);
        }

        #endregion

        /// <summary>
        /// Executes the report query.
        /// </summary>
        public override void Execute()
        {
            // The base run happens first; everything after it fills the ParkingSessionQuery and
            // starts it.
            base.Execute();

            // Neither cast is null-checked, so Filter and ReportQuery must be the objects made by
            // CreateReportFilter and CreateReportQuery.
            ParkingSessionsFilter filter = Filter as ParkingSessionsFilter;
            ParkingSessionQuery data = ReportQuery as ParkingSessionQuery;

            if (filter.ParkingZones != null)
            {
                // When expansion is required, both the included and the excluded sets go to the
                // query as they are. Otherwise only the included ids are resolved one by one, and
                // the excluded set is not read on that path.
                if (filter.ParkingZones.RequiresExpansion)
                {
                    data.SetExpansion(filter.ParkingZones.IncludedEntities, filter.ParkingZones.ExcludedEntities);
                }
                else
                {
                    foreach (Guid guid in filter.ParkingZones.IncludedEntities)
                    {
                        // An id that does not resolve to a parking zone entity gives null and is
                        // skipped without error.
                        IBOParkingZone entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid) as IBOParkingZone;
                        if (entity != null)
                        {
                            // The entity's own Type is passed along with its id.
                            data.AddEntityToQuery(guid, entity.Type);
                        }
                    }
                }
            }

            // State Filter
            if (filter.State != null && filter.State.ItemsList != null)
            {
                // Each selected state is appended to the query's SessionStates. A null filter or a
                // null ItemsList adds nothing.
                foreach (SessionState state in filter.State.ItemsList)
                {
                    data.SessionStates.Add(state);
                }
            }

            // State Reason Filter
            if (filter.StateReason != null && filter.StateReason.ItemsList != null)
            {
                // Reasons are handled like states, but they are collected into StateReasons.
                foreach (ParkingSessionEventSubType state in filter.StateReason.ItemsList)
                {
                    data.StateReasons.Add(state);
                }
            }

            // Time / TimeRange
            if (filter.SpecificOrRangeTime != null)
            {
                // A specific time is resolved through the proxy by GetSelectedTime. A range goes
                // through the inherited FlattenTime.
                if (filter.SpecificOrRangeTime.IsSpecificTime)
                {
                    data.SpecificTime = filter.SpecificOrRangeTime.SpecificTime.GetSelectedTime(Proxy);
                    data.IsSpecificTime = true;
                }
                else
                {
                    data.TimeRange = FlattenTime(filter.SpecificOrRangeTime.TimeRange);
                    data.IsSpecificTime = false;
                }
            }
            else
            {
                // With no time filter the search falls back to sessions active at the current
                // UTC time.
                data.SpecificTime = DateTime.UtcNow;
                data.IsSpecificTime = true;
            }

            // Duration
            if (filter.Duration != null)
            {
                // Duration is copied only when the filter has one; otherwise the query keeps its
                // own default.
                data.Duration = filter.Duration.Duration;
            }

            // Plates
            if (filter.Plate != null)
            {
                // The plate text is split on the separators PlateValidator accepts, and each piece
                // is trimmed. For example, two plates joined by an accepted separator with a space
                // after it yield two entries without that space.
                var plates = PlateValidator.SplitPlateListOnValidSeparators(filter.Plate.GetApproximateStringPlate()).Select(p => p.Trim());
                data.Plates.AddRange(plates);
                // The partial-match flag covers every plate in the list, not one plate at a time.
                data.PartialMatchPlates = filter.Plate.IsPartial;
            }

            // The query asks for no images. The result built in CreateReportResult gets a
            // ReadsImageLoaderFactory for the image columns instead.
            data.RetrieveImagesOptions = RetrieveImagesOptions.None;
            // The query starts only after all filter values are copied into data. The handle
            // returned with the inherited Timeout is kept in Cookie.
            Cookie = Proxy.ReportManager.BeginReportQuery(data, Timeout);
        }

        /// <summary>
        /// Creates report filter specific to Parking Sessions report.
        /// </summary>
        protected override ReportFilterBase CreateReportFilter()
        {
            return new ParkingSessionsFilter();
        }

        /// <summary>
        /// Creates report query for additional filtering parking sessions.
        /// </summary>
        protected override IQuery CreateReportQuery()
        {
            // Here the cast result may be null; the ?. below turns that case into
            // useDeviceTimeZone false.
            ParkingSessionsFilter filter = Filter as ParkingSessionsFilter;
            // Device time zones are used only when the current user's setting is on and the filter
            // holds a time, and that time is either a specific time other than now or a TimeRange
            // whose IsAbsolute is true.
            bool useDeviceTimeZone = Proxy.EntityManager.CurrentUser.QueryUsingDeviceTimeZones
                                     && filter?.SpecificOrRangeTime != null
                                     && ((filter.SpecificOrRangeTime.IsSpecificTime && !filter.SpecificOrRangeTime.SpecificTime.IsNow) || filter.SpecificOrRangeTime.TimeRange.IsAbsolute);
            // A limit of -1 passes through unchanged. Any other limit requests one extra row, so a
            // MaximumResultCount of 500 becomes 501.
            var parkingSessionQuery = new ParkingSessionQuery(useDeviceTimeZone)
            {
                MaxResultsCount = MaximumResultCount == -1 ? -1 : MaximumResultCount + 1
            };

            return parkingSessionQuery;
        }

        /// <summary>
        /// Creates report result specific to Parking Sessions report.
        /// </summary>
        protected override ReportResultBase CreateReportResult()
        {
            // The result receives the workspace-bound image loader factory together with the
            // report's current Fields.
            return new ParkingSessionsReportResult(new ReadsImageLoaderFactory(Workspace), Fields);
        }

        /// <summary>
        /// Inserts the default commands.
        /// </summary>
        protected override void InsertDefaultCommands()
        {
            // The base commands are inserted first, so enforce and force close are added after
            // them, in that order.
            base.InsertDefaultCommands();

            // The icon and the label come from the image provider and a localized string; the
            // handlers are attached before AddCommand registers the command.
            m_enforceCommand = new ReportCommand(this, ImageProvider.GetImageSource(Images.SmallImage.EnforceVehicleInViolation), TLanguage.GetString(8099));
            m_enforceCommand.EvaluateCanExecute += OnCommandEnforceCanExecute;
            m_enforceCommand.Executed += OnCommandEnforceExecuted;
            // The report is added only after its can-execute and execute handlers are attached.
            AddCommand(m_enforceCommand);

            // Built the same way as the enforce command. Its handlers filter rows with
            // SessionCompleted instead of SessionInViolation.
            m_closeCommand = new ReportCommand(this, ImageProvider.GetImageSource(Images.SmallImage.StopSmall), TLanguage.GetString(15935));
            m_closeCommand.EvaluateCanExecute += OnCommandForceCloseSessionsCanExecute;
            m_closeCommand.Executed += OnCommandForceCloseSessionsExecute;
            AddCommand(m_closeCommand);
        }

        /// <summary>
        /// Insert default fields when the report is created.
        /// </summary>
        protected override void InsertDefaultFields()
        {
            // Base fields go in first, so the parking-session columns follow them in this order.
            base.InsertDefaultFields();

            InsertField("ParkingZone");
            InsertField("ParkingZoneRuleId");

            // Entrance plate info
            InsertField("ParkingSessionEntranceRead");
            // Entrance images are inserted with the default selection, while the exit images below
            // pass false.
            InsertField("ParkingSessionEntranceContextImage");
            InsertField("ParkingSessionEntranceLprImage");

            // Exit plate info
            InsertField("ParkingSessionExitRead");
            // As with the group marked non selected further down, false adds the exit images as
            // available columns without selecting them.
            InsertField("ParkingSessionExitContextImage", false);
            InsertField("ParkingSessionExitLprImage", false);

            InsertField("ParkingSessionStartTimestamp");
            InsertField("ParkingSessionViolationTimestamp");
            InsertField("ParkingSessionCompletedTimestamp");
            InsertField("ParkingSessionTotalDuration");
            InsertField("ParkingSessionState");
            InsertField("ParkingSessionStateReason");

            // Non selected lists.
            InsertField("ParkingSessionEnforcedTimestamp", false);
            InsertField("ParkingSessionConvenienceTimeTimestamp", false);
            InsertField("ParkingSessionGracePeriodTimestamp", false);
            InsertField("ParkingSessionPaidTimestamp", false);
            InsertField("ParkingSessionViolationDuration", false);
            InsertField("ParkingSessionEnforcedDuration", false);
            InsertField("ParkingSessionConvenienceDuration", false);
            InsertField("ParkingSessionPaidDuration", false);
            InsertField("ParkingSessionGracePeriodDuration", false);

            // By default rows are sorted by start timestamp, oldest first.
            Result.SortDescriptions.Add(new SortDescription("ParkingSessionStartTimestamp", ListSortDirection.Ascending));
        }

        /// <summary>
        /// Merge the query results.
        /// </summary>
        protected override void MergeQueryResult(ReportQueryResultReceivedEventArgs e)
        {
            // A direct cast, so a result that is not an AutoVuDataSet throws. Only its
            // ParkingSessions table is merged, and that table is then disposed.
            AutoVuDataSet resultDataset = (AutoVuDataSet)e.Result;

            // Merge ParkingSessions.
            Result.MergeResult(resultDataset.ParkingSessions);

            // Dispose dataset to release memory.
            resultDataset.ParkingSessions.Dispose();
        }

        /// <summary>
        /// Show confirmation dialog and post action.
        /// </summary>
        /// <param name="dataRows">Selected rows.</param>
        /// <param name="isViolation">Whether it is a violation session that is to be enforced.</param>
        private void ProcessSessions(IEnumerable<DataRow> dataRows, bool isViolation)
        {
            // The dialog receives the filtered rows and the mode flag. The using block disposes it
            // before PostProcessReportAction runs.
            using (ParkingSessionsActionConfirmationDlg dlg = new ParkingSessionsActionConfirmationDlg(dataRows, isViolation))
            {
                dlg.Initialize(Workspace);
                
                // ShowDialog returns a nullable bool, so both false and null (a cancel or a close)
                // leave without posting anything.
                if (dlg.ShowDialog() != true)
                {
                    return;
                }
            }

            // Post report action.
            PostProcessReportAction();
        }

        /// <summary>
        /// The pattern match fails for DBNull or any non-int value, so such rows are never treated
        /// as completed. Any value other than Active counts, including InViolation.
        /// </summary>
        private bool SessionCompleted(DataRow row)
        {
            return row["ParkingSessionState"] is int state && (SessionState)state != SessionState.Active;
        }

        /// <summary>
        /// True only for an int state equal to InViolation. DBNull or any other type gives false.
        /// </summary>
        private bool SessionInViolation(DataRow row)
        {
            return row["ParkingSessionState"] is int state && (SessionState)state == SessionState.InViolation;
        }
    }
}
