using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.Platform.Reporting;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Converters;
using Lantedor.Synergis.Reporting.AutoVu.Helpers;
using Lantedor.Synergis.Reporting.Converters;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Field = Lantedor.Synergis.Windows.Data.Fields.Field;
using SortingOption = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Queries.SortingOption;
using Lantedor.Synergis.Reporting.AutoVu.Dialogs;
using Lantedor.Synergis.Reporting.AutoVu.Enumerations;
using Lantedor.Windows.Controls;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary> Base class for all AutoVu reports.</summary>
    [ReportConfiguration( typeof( AutoVuReportConfiguration ) )]
    [ReportPageLayout( PageLayout.BarCodes | PageLayout.LprWheel | PageLayout.LprContext )]
    public abstract class AutoVuReport: ProxyReport
    {
        #region Fields
        /// <summary>Name of date</summary>
        public const string                 Date                             = "Date";
        /// <summary>Name of enforced hits count</summary>
        public const string                 EnforcedHitsCount                = "EnforcedHitsCount";

        /// <summary>Name of total enforced hits count footer</summary>
        public const string                 FooterTotalEnforcedHitsCount     = "FooterTotalEnforcedHitsCount";
        /// <summary>Name of total hit count footer</summary>
        public const string                 FooterTotalHitCount              = "FooterTotalHitCount";
        /// <summary>Name of total not enforced hits count footer</summary>
        public const string                 FooterTotalNotEnforcedHitsCount  = "FooterTotalNotEnforcedHitsCount";
        /// <summary>Name of total read count footer</summary>
        public const string                 FooterTotalReadCount             = "FooterTotalReadCount";
        /// <summary>Name of total rejected hits count footer</summary>
        public const string                 FooterTotalRejectedHitsCount     = "FooterTotalRejectedHitsCount";

        /// <summary>Name of full resolution context image template</summary>
        public const string FullContextImageTemplate = "FullContextImgDataTemplate";

        /// <summary>Name of full resolution license plate image template</summary>
        public const string FullLprImageTemplate = "FullPlateImgDataTemplate";

        /// <summary>Name of full resolution wheel image template</summary>
        public const string FullWheelImageTemplate = "FullOverviewOrTireImgDataTemplate";

        /// <summary>Name of hit count</summary>
        public const string HitCount = "HitCount";

        /// <summary>Name of inventory location</summary>
        public const string InventoryLocation = "InventoryLocation";

        /// <summary>Name of whether the log is protected</summary>
        public const string IsProtected = "IsProtected";

        /// <summary>Name of lot guid</summary>
        public const string LotGuid = "LotGuid";

        /// <summary>Name of lot name</summary>
        public const string LotName = "LotName";

        /// <summary>Name of lpr camera device guid</summary>
        public const string LprCameraDeviceId = "LprCameraDeviceId";

        /// <summary>Name of not enforced hits count</summary>
        public const string NotEnforcedHitsCount = "NotEnforcedHitsCount";

        /// <summary>Name of permit category id</summary>
        public const string PermitCategoryId = "PermitCategoryId";

        /// <summary>Name of permit category name</summary>
        public const string PermitCategoryName = "PermitCategoryName";

        /// <summary>Name of read count</summary>
        public const string ReadCount = "ReadCount";

        /// <summary>Name of rejected hits count</summary>
        public const string RejectedHitsCount = "RejectedHitsCount";

        /// <summary>Name of sector row</summary>
        public const string SectorRow = "SectorRow";

        /// <summary>Name of source guid</summary>
        public const string SourceGuid = "SourceGuid";

        /// <summary>Name of source name</summary>
        public const string SourceName = "SourceName";

        /// <summary>Name of context image thumbnail template</summary>
        public const string ThumbnailContextImageTemplate = "ContextImgDataTemplate";

        /// <summary>Name of license plate image thumbnail template</summary>
        public const string ThumbnailLprImageTemplate = "PlateImgDataTemplate";

        /// <summary>Name of wheel image thumbnail template</summary>
        public const string ThumbnailWheelImageTemplate = "OverviewOrTireImgDataTemplate";

        /// <summary>Name of vehicle color</summary>
        public const string VehicleColor = "Vehicle Color";

        /// <summary>Name of vehicle make</summary>
        public const string VehicleMake = "Vehicle Make";

        /// <summary>Name of vehicle type</summary>
        public const string VehicleType = "Vehicle Type";

        /// <summary>Name of zone guid</summary>
        public const string ZoneGuid = "ZoneGuid";

        /// <summary>Name of zone name</summary>
        public const string ZoneName = "ZoneName";

        /// <summary>
        /// Metadata fields stored as a dictionary of IField because there is no type specified.
        /// Unfortunately, Field type is not cached in the XCF, the XCF stores the IField interface, 
        /// that is why it is stored as a dictionary of IField.
        /// This information is used when comparing XCF and reports in memory to check if they have the same fields.(RequiresRebuild from Block.o)
        /// </summary>
        protected readonly Dictionary<string, IField> m_metadataFields = new Dictionary<string, IField>();
        private bool m_needsRefresh;

        #endregion

        #region Properties
        /// <summary>
        /// A new list is returned on each call, so callers cannot change the stored metadata fields
        /// through it.
        /// </summary>
        internal IList<IField> MetadataFields => new List<IField>( m_metadataFields.Values );

        /// <summary>
        /// Gets the current print capabilities of the report
        /// </summary>
        public override ReportPrintCapabilities PrintCapabilities =>
            new ReportPrintCapabilities
            {
                HasFullResolutionImages = SupportsImages,
                SupportsEnhancedImages = SupportsEnhancedImages,
            };

        /// <summary>Gets or sets the reported column available for subreports.</summary>
        public MetadataType ReportType {get;set;}

        /// <summary>
        /// Gets a value indicating whether the report supports enhanced images.
        /// </summary>
        protected virtual bool SupportsEnhancedImages => true;

        /// <summary>
        /// Gets a value indicating whether the report supports images.
        /// </summary>
        protected virtual bool SupportsImages => false;
        #endregion

        #region Event Handlers
        /// <summary>
        /// Called when [command delete hit can execute].
        /// </summary>
        /// <param name="sender">Report sender.</param>
        /// <param name="e">Report arguments.</param>
        protected void OnCommandDeleteHitCanExecute(object sender, ReportCommandCanExecuteEventArgs e)
        {
            var validator = new AutoVuReportActionValidator(Workspace.Privileges, Workspace.Proxy.EntityManager);
            // Commands stay disabled once a protect, unprotect or delete has been sent and the
            // report has not been re-executed. The rows shown no longer match the stored
            // protection or deletion state until then.
            e.CanExecute = !m_needsRefresh && validator.CanDelete(e.SelectedRows);
        }

        /// <summary>
        /// Called when [command delete hit executed].
        /// </summary>
        /// <param name="sender">Report sender.</param>
        /// <param name="e">Report arguments.</param>
        protected void OnCommandDeleteHitExecuted(object sender, ReportCommandExecutedEventArgs e)
        {
            DeleteSelectedHits(e);
        }

        /// <summary>
        /// Called when [command protect can execute].
        /// </summary>
        /// <param name="sender">Report sender.</param>
        /// <param name="e">Report arguments.</param>
        protected void OnCommandProtectCanExecute(object sender, ReportCommandCanExecuteEventArgs e)
        {
            var validator = new AutoVuReportActionValidator(Workspace.Privileges, Workspace.Proxy.EntityManager);
            // Like delete, protect is blocked until the report is executed again after any change.
            e.CanExecute = !m_needsRefresh && validator.CanProtect(e.SelectedRows);
        }

        /// <summary>
        /// Called when [command protect executed].
        /// </summary>
        /// <param name="sender">Report sender.</param>
        /// <param name="e">Report arguments.</param>
        protected void OnCommandProtectExecuted(object sender, ReportCommandExecutedEventArgs e)
        {
            ProtectSelectedItems(e);
        }

        /// <summary>
        /// Called when [command unprotect can execute].
        /// </summary>
        /// <param name="sender">Report sender.</param>
        /// <param name="e">Report arguments.</param>
        protected void OnCommandUnprotectCanExecute(object sender, ReportCommandCanExecuteEventArgs e)
        {
            var validator = new AutoVuReportActionValidator(Workspace.Privileges, Workspace.Proxy.EntityManager);
            // Like delete and protect, unprotect is blocked until the report is executed again
            // after any change.
            e.CanExecute = !m_needsRefresh && validator.CanUnprotect(e.SelectedRows);
        }

        /// <summary>
        /// Called when [command unprotect executed].
        /// </summary>
        /// <param name="sender">Report sender.</param>
        /// <param name="e">Report arguments.</param>
        protected void OnCommandUnprotectExecuted(object sender, ReportCommandExecutedEventArgs e)
        {
            UnprotectSelectedItems(e);
        }

        /// <summary>
        /// This method builds the different fields used in the report
        /// </summary>
        /// <param name="workspace">A workspace</param>
        /// <param name="fieldName">A field name</param>
        /// <returns>The field built for the given name.</returns>
        public static IField BuildField(IWorkspace workspace, string fieldName)
        {
            Field newField;

            // Each case builds a new Field, so callers never share one instance between reports.
            // The numeric argument is the display-name resource id passed to Field.
            switch (fieldName)
            {
                case "Address":
                    newField = new Field( "Address", typeof( String ), true, 4429 );
                    break;

                case "IsManualEntry":
                    newField = ReportHelper.BuildBooleanField( "IsManualEntry", true, 4681 );
                    break;

                case "IsEditedRead":
                    newField = ReportHelper.BuildBooleanField( "IsEditedRead", true, 11927 );
                    break;

                case "IsHit":
                    newField = ReportHelper.BuildBooleanField( "IsHit", true, 10908 );
                    break;

                case IsProtected:
                    newField = ReportHelper.BuildBooleanField( IsProtected, true, 4590 );
                    break;

                case "Latitude":
                    var latitudeField = new Field( "Latitude", typeof(Double), true, 4734 );
                    var latConverter = new LatLngFieldConverter( "Latitude" );
                    latitudeField.DisplayValueConverter = latConverter;
                    latitudeField.PrintValueConverter = latConverter;
                    newField = latitudeField;
                    break;

                case "Longitude":
                    var longitudeField = new Field( "Longitude", typeof(Double), true, 4733 );
                    var lngConverter = new LatLngFieldConverter( "Longitude" );
                    longitudeField.DisplayValueConverter = lngConverter;
                    longitudeField.PrintValueConverter = lngConverter;
                    newField = longitudeField;
                    break;

                case "LprPlate":
                    // Plates are sorted by culture-aware string comparison rather than ordinal
                    // order.
                    newField = new Field( "LprPlate", typeof( String ), true, 4425 ) { SortComparer = StringComparer.CurrentCulture };
                    break;

                case "LprPlateState":
                    newField = new Field( "LprPlateState", typeof( String ), true, 4711 );
                    break;

                case "LprPlateImage":
                    newField = BuildImageFieldTemplate( workspace, "LprPlateImage"  , 4426 , FullLprImageTemplate, ThumbnailLprImageTemplate);
                    break;

                case "LprContextImage":
                    newField = BuildImageFieldTemplate( workspace, "LprContextImage" , 4646 , FullContextImageTemplate , ThumbnailContextImageTemplate);
                    break;

                case "LprTireImage":
                    newField = BuildImageFieldTemplate( workspace, "LprTireImage"    , 4672 , FullWheelImageTemplate   , ThumbnailWheelImageTemplate);
                    break;

                case "LprHitTypeName":
                    newField = new Field( "LprHitTypeName", typeof( String ), true, 4671 );
                    break;

                case "LprRejectReason":
                    newField = new Field( "LprRejectReason", typeof( String ), true, 4564 );
                    break;

                case "LprAcceptReason":
                    newField = new Field( "LprAcceptReason", typeof( String ), true, 9329 );
                    break;

                case "LprHitIsEnforced":
                    newField = new Field( "LprHitIsEnforced", typeof( Boolean ), true, 8304 );
                    break;

                case "ProtectionExpiration":
                    newField = new Field( fieldName, typeof( DateTime ), true, 12898 );
                    // The same converter instance serves both display and print, so both show the
                    // expiration identically.
                    var protectionExpirationConverter = new ExpirationDateToStringConverter( workspace, fieldName );
                    newField.PrintValueConverter = protectionExpirationConverter;
                    newField.DisplayValueConverter = protectionExpirationConverter;
                    break;

                case SectorRow:
                    newField = new Field( SectorRow, typeof( String ), true, 9305 );
                    break;

                case "Watermark":
                    var nameField = new Field( "Watermark", typeof( WatermarkState ), true, 4557 );
                    var converter = new WatermarkConverter();
                    nameField.DisplayValueConverter = converter;
                    nameField.PrintValueConverter = converter;
                    newField = nameField;
                    break;

                case ZoneName:
                    newField = new Field( ZoneName, typeof( String ), true, 10879 );
                    break;

                case SourceGuid:
                    // The source guid column is created with false in the third argument, unlike
                    // the name column. SourceName resolves its text from this guid.
                    newField = new Field( SourceGuid, typeof( Guid ), false );
                    break;

                case SourceName:
                    // The template and the print converter both read the guid column, not
                    // SourceName itself. SourceGuid must therefore be present in the row.
                    DataTemplate sourceTemplate = ReportHelper.BuildEntityDataTemplate( workspace, SourceGuid );
                    newField = new Field( SourceName, typeof( String ), true, 4909, sourceTemplate );
                    var converterSourceName = new EntityGuidToNameConverter( SourceGuid );
                    // The converter needs the workspace to resolve entity names before it is used
                    // for printing.
                    converterSourceName.Initialize( workspace );
                    newField.PrintValueConverter = converterSourceName;
                    break;

                case InventoryLocation:
                    newField = new Field( InventoryLocation, typeof( String ), true, 9306 );
                    break;

                case LotName:
                    newField = new Field( LotName, typeof( String ), true, 4675 );
                    break;

                case PermitCategoryId:
                    // The permit category id is contextual in security terms, and
                    // PermitCategoryName is resolved from it.
                    newField = new Field( PermitCategoryId, typeof( Guid ), false ) { Security = FieldSecurity.Contextual, };
                    break;

                case PermitCategoryName:
                    // Like SourceName, the displayed name is derived from the id column
                    // PermitCategoryId.
                    DataTemplate permitTemplate = ReportHelper.BuildEntityDataTemplate( workspace, PermitCategoryId );
                    newField = new Field( PermitCategoryName, typeof( String ), true, 9914, permitTemplate );
                    var converterPermitCategoryName = new EntityGuidToNameConverter( PermitCategoryId );
                    converterPermitCategoryName.Initialize( workspace );
                    newField.PrintValueConverter = converterPermitCategoryName;
                    break;

                case ReadCount:
                    // Counts are typed as Double, which the footer totals add up.
                    newField = new Field( ReadCount, typeof( Double ), true, 4666 );
                    break;

                case HitCount:
                    newField = new Field( HitCount, typeof( Double ), true, 4668 );
                    break;

                case EnforcedHitsCount:
                    newField = new Field( EnforcedHitsCount, typeof( Double ), true, 4605 );
                    break;

                case NotEnforcedHitsCount:
                    newField = new Field( NotEnforcedHitsCount, typeof( Double ), true, 4669 );
                    break;

                case RejectedHitsCount:
                    newField = new Field( RejectedHitsCount, typeof( Double ), true, 4670 );
                    break;

                case Date:
                    var timestampField = new Field( Date, typeof( DateTime ), true, 2008 );
                    // The same converter formats the date for both screen and print.
                    var dateConverter = new DateToStringConverter( Date );
                    timestampField.DisplayValueConverter = dateConverter;
                    timestampField.PrintValueConverter = dateConverter;
                    newField = timestampField;
                    break;

                default:
                    // The result is cast with as. A base field that is an IField but not a Field
                    // therefore becomes null here, and CreateField then falls back to
                    // base.CreateField.
                    newField = ProxyReport.BuildField( workspace, fieldName ) as Field;
                    break;
            }

            return newField;
        }

        /// <summary>
        /// Converts an Enumerations.HitType to it's LicensePlateManagement.Contracts.Enumerations.HitType equivalent.
        /// </summary>
        /// <param name="hitType">HitType of the BO.</param>
        /// <returns>Enumerations.HitType.</returns>
        public static LicensePlateManagement.Contracts.Enumerations.HitType? HitTypeConverter( Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitType hitType )
        {
            // Only the four listed hit types have an equivalent. Any other value maps to null, so
            // callers must handle a missing conversion.
            switch ( hitType )
            {
                case Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitType.Hotlist:
                    {
                        return LicensePlateManagement.Contracts.Enumerations.HitType.Hotlist;
                    }
                case Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitType.Overtime:
                    {
                        return LicensePlateManagement.Contracts.Enumerations.HitType.Overtime;
                    }
                case Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitType.Permit:
                    {
                        return LicensePlateManagement.Contracts.Enumerations.HitType.Permit;
                    }
                case Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitType.SharedPermit:
                    {
                        return LicensePlateManagement.Contracts.Enumerations.HitType.SharedPermit;
                    }
                default:
                    {
                        return null;
                    }
            }
        }

        /// <summary>
        /// Converts an LicensePlateManagement.Contracts.Enumerations.HitType to it's Enumerations.HitType equivalent.
        /// </summary>
        /// <param name="hitType">HitType of the DTO.</param>
        /// <returns>Enumerations.HitType.</returns>
        public static Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitType? HitTypeConverter( LicensePlateManagement.Contracts.Enumerations.HitType hitType )
        {
            // This is the reverse of the mapping above. Unmapped values give null rather than
            // throwing.
            switch ( hitType )
            {
                case LicensePlateManagement.Contracts.Enumerations.HitType.Hotlist:
                    {
                        return Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitType.Hotlist;
                    }
                case LicensePlateManagement.Contracts.Enumerations.HitType.Overtime:
                    {
                        return Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitType.Overtime;
                    }
                case LicensePlateManagement.Contracts.Enumerations.HitType.Permit:
                    {
                        return Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitType.Permit;
                    }
                case LicensePlateManagement.Contracts.Enumerations.HitType.SharedPermit:
                    {
                        return Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitType.SharedPermit;
                    }
                default:
                    {
                        return null;
                    }
            }
        }

        /// <summary>
        /// Converts an Enumerations.HitUserAction to it's LicensePlateManagement.Contracts.Enumerations.HitUserAction equivalent.
        /// </summary>
        /// <param name="hitUserAction">HitUserAction of the BO.</param>
        /// <returns>Enumerations.HitUserAction.</returns>
        public static LicensePlateManagement.Contracts.Enumerations.HitUserAction? HitUserActionConvert( Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitUserAction hitUserAction )
        {
            // All five user actions map one to one, and any other value gives null.
            switch ( hitUserAction )
            {
                case Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitUserAction.Enforced:
                    {
                        return LicensePlateManagement.Contracts.Enumerations.HitUserAction.Enforced;
                    }
                case Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitUserAction.NotEnforced:
                    {
                        return LicensePlateManagement.Contracts.Enumerations.HitUserAction.NotEnforced;
                    }
                case Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitUserAction.Accepted:
                    {
                        return LicensePlateManagement.Contracts.Enumerations.HitUserAction.Accepted;
                    }
                case Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitUserAction.None:
                    {
                        return LicensePlateManagement.Contracts.Enumerations.HitUserAction.None;
                    }
                case Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitUserAction.Rejected:
                    {
                        return LicensePlateManagement.Contracts.Enumerations.HitUserAction.Rejected;
                    }
                default:
                    {
                        return null;
                    }
            }
        }

        /// <summary>
        /// Converts an LicensePlateManagement.Contracts.Enumerations.HitUserAction to it's Enumerations.HitUserAction equivalent.
        /// </summary>
        /// <param name="hitUserAction">HitUserAction of the DTO.</param>
        /// <returns>Enumerations.HitUserAction.</returns>
        public static Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitUserAction? HitUserActionConvert( LicensePlateManagement.Contracts.Enumerations.HitUserAction hitUserAction )
        {
            // This is the reverse of the user action mapping above, again returning null for
            // unknown values.
            switch ( hitUserAction )
            {
                case LicensePlateManagement.Contracts.Enumerations.HitUserAction.Enforced:
                    {
                        return Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitUserAction.Enforced;
                    }
                case LicensePlateManagement.Contracts.Enumerations.HitUserAction.NotEnforced:
                    {
                        return Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitUserAction.NotEnforced;
                    }
                case LicensePlateManagement.Contracts.Enumerations.HitUserAction.Accepted:
                    {
                        return Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitUserAction.Accepted;
                    }
                case LicensePlateManagement.Contracts.Enumerations.HitUserAction.None:
                    {
                        return Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitUserAction.None;
                    }
                case LicensePlateManagement.Contracts.Enumerations.HitUserAction.Rejected:
                    {
                        return Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitUserAction.Rejected;
                    }
                default:
                    {
                        return null;
                    }
            }
        }

        /// <summary>
        /// Determines if the FullSizeReportImages is enabled in the Workspace View or dialog's TabView.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <returns>Whether or not FullSizeReportImages is enabled.</returns>
        public static bool IsFullSizedReportImagesEnabled( IWorkspace workspace )
        {
            return FullSizeReportImagesHelper.IsFullSizeReportImagesEnabled( workspace );
        }

        /// <inheritdoc />
        public override IField CreateField( string fieldName )
        {
            // Names that neither switch in BuildField nor ProxyReport.BuildField can produce as a
            // Field end up as null, and then fall back to the base report.
            return BuildField( Workspace, fieldName ) ?? base.CreateField( fieldName );
        }

        /// <summary>
        /// Execute the report with the parameters specified
        /// </summary>
        public override void Execute()
        {
            // Errors from the previous run, such as version warnings, are cleared before new ones
            // can be appended.
            ClearErrors();
            // Executing again clears the stale flag, so protect, unprotect and delete become
            // available again only after a fresh run. This reset must come before base.Execute()
            // so that commands evaluated during the run see the new state.
            m_needsRefresh = false;
            base.Execute();

            var sortDescription =
                Result
                    .SortDescriptions
                    .FirstOrDefault( x => x.PropertyName == "EventTimestamp" || x.PropertyName == "LprTimestampUtcImported" );

            // If neither "EventTimestamp" nor "LprTimestampUtcImported" is among the sort
            // descriptions, FirstOrDefault returns a default SortDescription struct, not null. Its
            // Direction is Ascending, so the query falls back to OldestFirst. The direction is
            // read from the result after base.Execute(), so it reflects the sort that was applied
            // to that run.
            ReportQuery.SortOrder = sortDescription.Direction == ListSortDirection.Ascending ? SortingOption.OldestFirst : SortingOption.NewestFirst;
        }

        /// <summary>
        /// Gets a field for a specific name.
        /// If the name can't be found, the method returns null.
        /// </summary>
        /// <param name="fieldName">The name of the field.</param>
        /// <returns>The field, or null if it can't be found.</returns>
        public override IField GetField( string fieldName )
        {
            IField field = null;

            // Metadata fields are looked up first, so a metadata field whose name matches a
            // regular field shadows it. A name known to neither returns null.
            if ( m_metadataFields.ContainsKey( fieldName ) )
            {
                field = m_metadataFields[fieldName];
            }
            else if ( ContainsField( fieldName ) )
            {
                field = base.GetField( fieldName );
            }

            return field;
        }

        /// <summary>
        /// Retrieves the generation reason if required
        /// </summary>
        /// <returns>A flag that indicates whether the generation reason was entered (if required)</returns>
        public override bool RetrieveRequiredReason()
        {
            // No dialog is shown when no reason is required. The method then returns true and
            // GenerationReason is left as it was.
            if ( AutoVuReportHelper.RequireReason( Proxy ) )
            {
                var generationReasonDlg = new ReportReasonDlg();

                generationReasonDlg.Initialize( Workspace );

                var result = generationReasonDlg.ShowDialog();

                // A null dialog result, such as a closed window, counts as a cancel and returns
                // false so the report is not generated.
                if ( result != null && result.Value )
                {
                    GenerationReason = generationReasonDlg.Reason;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets the expansion to an entity type accordingly to the configuration of the node.
        /// </summary>
        /// <param name="criteria">The EntityCriteria</param>
        /// <param name="query">a report query</param>
        protected void AddEntityToQuery( EntityCriteria criteria, ReportQueryBase query )
        {
            // A missing criteria or query is ignored rather than treated as an error.
            if ( criteria == null || query == null )
            {
                return;
            }

            // When the criteria need expansion, the included and excluded lists go to the query
            // unchanged. Otherwise each included id is resolved here to pass its entity type, and
            // ids that cannot be resolved are dropped.
            if ( criteria.RequiresExpansion )
            {
                query.SetExpansion( criteria.IncludedEntities, criteria.ExcludedEntities );
            }
            else
            {
                foreach ( Guid entityId in criteria.IncludedEntities )
                {
                    IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>( entityId );
                    if ( entity != null )
                    {
                        query.AddEntityToQuery( entityId, entity.Type );
                    }
                }
            }
        }

        /// <summary>
        /// Appends an error if one of the selected entities has a version close than the one specified.
        /// </summary>
        /// <param name="includedEntities">The included entities</param>
        /// <param name="excludedEntities">The excluded entities</param>
        /// <param name="entityTypesToExpand">The entity type to expand</param>
        /// <param name="minimumVersion">The mininimum version required</param>
        /// <param name="customParsedMessageIfInvalid">The custom report text</param>
        protected void AppendErrorIfSelectedEntityLowerThanSpecifiedVersion(
            IList<Guid> includedEntities,
            IList<Guid> excludedEntities,
            IEntityTypeCollection entityTypesToExpand,
            Version minimumVersion,
            string customParsedMessageIfInvalid )
        {
            var roleIds = new List<Guid>();
            var invalidRoles = "";

            // The selection is expanded to concrete entities first, so a selected area or group is
            // checked through its members' roles.
            foreach ( var entityId in Proxy.EntityManager.ExpandHierarchy( includedEntities, excludedEntities, entityTypesToExpand ) )
            {
                var entity = Proxy.EntityManager.GetEntity<IBOEntity>( entityId );
                if ( entity != null )
                {
                    // Federated entities are represented by their federation logical parent. Local
                    // entities are represented by their owning roles. Union removes duplicates, so
                    // each role is version-checked once.
                    roleIds = entity.IsFederated
                        ? roleIds.Union( new List<Guid> { entity.FederationLogicalParent } ).ToList()
                        : roleIds.Union( entity.Owners.Roles ).ToList();
                }
            }

            // Collect the roles whose version is lower than the minimum version
            foreach ( var (roleId,version) in Proxy.EntityManager.GetEntityVersion( roleIds ) )
            {
                // Only versions strictly lower than the minimum are reported. For a minimum of
                // 5.9, a role at 5.9 passes and one at 5.8 is listed.
                if ( version.CompareTo( minimumVersion ) < 0 )
                {
                    var role = Proxy.EntityManager.GetEntity<IBOEntity>( roleId );
                    // The first role is added without a separator and later roles are prefixed
                    // with ", ". For example, two old roles give "A (5.8), B (5.7)".
                    invalidRoles += $"{(string.IsNullOrEmpty( invalidRoles ) ? "" : ", ")}{role.Name} ({version})";
                }
            }

            // An error is appended only when at least one role is too old. Otherwise the method
            // has no effect.
            if ( !String.IsNullOrEmpty( invalidRoles ) )
            {
                AppendError( new ReportQueryError(
                                 Severity.Error,
                                 ReportError.VersionSingleEntityLprDataHasNoRecords,
                                 $"{customParsedMessageIfInvalid} {TLanguage.GetString( 15363 )} {minimumVersion}. {invalidRoles}",
                                 new List<SubReportQueryResult>() ) );
            }
        }

        /// <summary>
        /// Inserts default fields.
        /// </summary>
        protected override void InsertDefaultFields()
        {
            InsertField( "LprPlate"           , true  );
            InsertField( "LprPlateState"      , false );
            // The image columns take a third argument that the other fields do not.
            InsertField( "LprPlateImage"      , true , true );
            InsertField( "LprContextImage"    , true , true );
            InsertField( "LprTireImage"       , true , true );
            InsertField( "Address"            , true  );
            InsertField( "Latitude"           , false );
            InsertField( "Longitude"          , false );
            InsertField( "PatrollerName"      , true  );
            InsertField( "LprUnitName"        , true  );
            InsertField( "LprCameraDeviceName", false );
            InsertField( "UserName"           , true  );
            InsertField( "EventTimestamp"     , true  );
            InsertField( IsProtected          , false );
            InsertField( "ProtectionExpiration", false );
            InsertField( "IsEditedRead"       , false );
            InsertField( SourceGuid           , false );
            InsertField( SourceName           , false );

            // Metadata fields are inserted after the visible defaults and before the hidden
            // identifier columns, which sets their default column position.
            InsertMetadataFields();

            // These identifier columns are inserted without a visibility flag, so they rely on
            // InsertField's default.
            InsertField( "PatrollerGuid" );
            InsertField( "LprUnitGuid" );

            // Custom fields for cameras, area nodes and patrollers are appended last, after all
            // built-in and metadata columns.
            AddCorrespondingCustomFields( EntityType.Camera );
            AddCorrespondingCustomFields( EntityType.AreaNode );
            AddCorrespondingCustomFields( EntityType.Patroller );
        }

        /// <summary>
        /// Inserts default metadata fields.
        /// </summary>
        protected virtual void InsertMetadataFields()
        {
            foreach ( var field in AutoVuReportHelper.RetrieveMetadataFields(Workspace, ReportType) )
            {
                var guid = field.Name;
                // Metadata fields are keyed by their name, which the variable calls guid. An
                // already registered name is neither re-added nor inserted twice when this runs
                // again.
                if ( !m_metadataFields.ContainsKey( guid ) )
                {
                    m_metadataFields.Add( guid, field );
                    // Metadata columns are inserted hidden by default. They also feed
                    // m_metadataFields, which GetField and MetadataFields read.
                    InsertField( guid, false );
                }
            }
        }

        /// <summary>
        /// Launches an action.
        /// </summary>
        /// <param name="action">The action</param>
        protected void LaunchAction(RoutableAction action)
        {
            // Without a workspace or proxy, no action is launched and nothing is reported.
            if (Workspace != null && Workspace.Proxy != null)
            {
                var sender = Workspace.Proxy.EntityManager.GetEntity<IBOEntity>( action.Recipient );
                if ( sender != null )
                {
                    // The action goes to the master role that owns the recipient entity. If that
                    // entity is unknown, ExternalSystem is left as the builder set it.
                    action.ExternalSystem = sender.Owners.MasterRole;
                }

                // The workspace must also implement Lantedor.Workspace.IWorkspace, or the cast
                // throws. A missing action service drops the action silently.
                var actionService = ((Lantedor.Workspace.IWorkspace)Workspace).Services.Get<IActionService>();
                if (actionService != null)
                {
                    actionService.LaunchAction(action);
                }
            }
        }
        #endregion

        #region Methods
        private static Field BuildImageFieldTemplate( IWorkspace workspace, string fieldName, int fieldDisplayName, string fullSizeImageKey, string thumbnailImageKey )
        {
            // Whether full-size images are enabled is read once, when the field is built. A later
            // change in the workspace applies only to fields built afterwards.
            var isFullSizedReportImagesEnabled = IsFullSizedReportImagesEnabled( workspace );

            return new LprImageField(
                fieldName,
                typeof( ImageSource ),
                true,
                fieldDisplayName,
                fullSizeImageKey,
                thumbnailImageKey,
                isFullSizedReportImagesEnabled );
        }

        /// <summary>
        /// Deletes a hit.
        /// </summary>
        /// <param name="row">The hit to delete.</param>
        private void DeleteHit( DataRow row )
        {
            var hit = (HitRead)row["HitRead"];

            // A hit with no PlatesRead list has no unit to address, so it is skipped. A null
            // HitRead is skipped as well.
            if ( hit?.PlatesRead != null)
            {
                var deleteLprEventAction = ActionBuilder.Build( ActionType.DeleteLprHit ) as DeleteLprHitAction;

                if (deleteLprEventAction != null )
                {
                    // The first plate read's unit receives the action. The list is assumed to be
                    // non-empty whenever it is not null.
                    deleteLprEventAction.Recipient = hit.PlatesRead[0].UnitId;
                    deleteLprEventAction.HitId = hit.Id;
                    deleteLprEventAction.OriginalTimestamp = hit.Timestamp;

                    LaunchAction( deleteLprEventAction );
                }
            }
        }

        /// <summary>
        /// Deletes selected hits from the report.
        /// </summary>
        /// <param name="e">The selected hits.</param>
        private void DeleteSelectedHits( ReportCommandExecutedEventArgs e )
        {
            // The default input is No, so dismissing the question does not delete anything.
            EmoMessageBoxResult result = EmoMessageBox.Show( TLanguage.GetString( 12824 ), TLanguage.GetString( 12825 ), TLanguage.GetString( 305 ), TLanguage.GetString( 303 ), EmoMessageBoxImage.Question, EmoMessageBoxInput.No );

            var hitsToEdit = new List<DataRow>();
            // Any answer other than Yes, including closing the box, leaves every row untouched. No
            // confirmation is shown in that case.
            if ( result.Input == EmoMessageBoxInput.Yes)
            {
                foreach ( DataRow row in e.SelectedRows )
                {
                    // Only rows that carry a HitRead object are deleted. Plain read rows in the
                    // selection are ignored silently.
                    if ( row.Table.Columns.Contains( "HitRead" ) && !( row["HitRead"] is DBNull ) )
                    {
                        var isProtectedColoumn = row[IsProtected] as bool?;
                        // A single protected row cancels the whole delete. Nothing is sent,
                        // including hits already collected earlier in the loop, and m_needsRefresh
                        // stays unchanged. A null or non-boolean IsProtected value counts as
                        // unprotected.
                        if ( isProtectedColoumn.HasValue && isProtectedColoumn.Value )
                        {
                            EmoMessageBox.Show( TLanguage.GetString( 12826 ), string.Empty, TLanguage.GetString( 19 ), EmoMessageBoxImage.Information );
                            // Returning here skips the completion message, so the operator sees
                            // only the protected-row notice.
                            return;
                        }

                        hitsToEdit.Add( row );
                    }
                }

                // Deletion starts only after every selected row has passed the protection check.
                // This gives all-or-nothing behaviour for the check itself, though each hit is
                // then sent as a separate action.
                hitsToEdit.ForEach( DeleteHit );

                // The flag is set as soon as the actions are launched, even if a recipient unit
                // later rejects them. It blocks further edits until the next Execute.
                m_needsRefresh = true;

                EmoMessageBox.Show( TLanguage.GetString( 4706 ), string.Empty, TLanguage.GetString( 19 ), EmoMessageBoxImage.Information ); ;
            }
        }

        /// <summary>
        /// Returns if the footage report contains any federated streams.
        /// </summary>
        /// <param name="rows">The rows from the report </param>
        /// <returns>Wheter or not the report has any federated streams.</returns>
        private bool HasFederatedEntities( IEnumerable<DataRow> rows )
        {
            return rows.Any( row =>
            {
                // The cast throws if the row has no camera id or holds DBNull. An unknown camera
                // counts as not federated.
                var lprCameraGuid = (Guid)row[LprCameraDeviceId];
                var entity = Proxy.EntityManager.GetEntity<IBOEntity>( lprCameraGuid );
                if ( entity == null )
                {
                    return false;
                }

                // Both federated and synchronised cameras count, so a single such row makes the
                // result true.
                return entity.IsFederated || entity.Synchronised;
            } );
        }

        /// <summary>
        /// Protects a hit.
        /// </summary>
        /// <param name="hit">The hit to protect.</param>
        /// <param name="protectionExpiration">When the lpr event should expire.</param>
        private void ProtectHit( HitRead hit, DateTime protectionExpiration )
        {
            if ( hit.PlatesRead != null )
            {
                var protectLprEventAction = ActionBuilder.Build( ActionType.ProtectLprEvent ) as ProtectLprEventAction;

                if (protectLprEventAction != null)
                {
                    protectLprEventAction.EventId = hit.Id;
                    protectLprEventAction.OriginalTimestamp = hit.Timestamp;
                    protectLprEventAction.IsHit = true;
                    protectLprEventAction.ProtectionExpiration = protectionExpiration;

                    // Like delete, the action is routed to the unit of the first plate read of the
                    // hit.
                    protectLprEventAction.Recipient = hit.PlatesRead[0].UnitId;
                    LaunchAction( protectLprEventAction );
                }
            }
        }

        /// <summary>
        /// Protects a plate read.
        /// </summary>
        /// <param name="plate">The plate read.</param>
        /// <param name="protectionExpiration">When the lpr event should expire.</param>
        private void ProtectRead( PlateRead plate, DateTime protectionExpiration )
        {
            var protectLprEventAction = ActionBuilder.Build(ActionType.ProtectLprEvent) as ProtectLprEventAction;

            if (protectLprEventAction != null)
            {
                protectLprEventAction.EventId = plate.Id;
                protectLprEventAction.OriginalTimestamp = plate.Timestamp;
                protectLprEventAction.IsHit = false;
                protectLprEventAction.ProtectionExpiration = protectionExpiration;

                protectLprEventAction.Recipient = plate.UnitId;
                LaunchAction( protectLprEventAction );
            }
        }

        /// <summary>
        /// Protects selected hits from the report.
        /// </summary>
        /// <param name="e">The selected hits.</param>
        private void ProtectSelectedItems( ReportCommandExecutedEventArgs e )
        {
            // This value is only used after the dialog returns true, so MinValue never reaches an
            // action.
            var protectionExpiration = DateTime.MinValue;

            using ( var window = new ProtectLprEventWindow() )
            {
                window.Initialize( Workspace );

                // A cancelled or closed dialog, whose result is null or false, aborts before any
                // action is sent. The refresh flag is not set in that case.
                if ( !window.ShowDialog().GetValueOrDefault( false ) )
                {
                    return;
                }

                protectionExpiration = window.ProtectionExpiration;
            }

            foreach ( DataRow row in e.SelectedRows )
            {
                // Hit rows take precedence. A row is treated as a plain read only when it has no
                // HitRead value but does have "PlateRead1". Rows with neither are skipped.
                if ( row.Table.Columns.Contains( "HitRead" ) && !( row["HitRead"] is DBNull ) )
                {
                    ProtectHit( (HitRead)row["HitRead"], protectionExpiration );
                }
                else if ( row.Table.Columns.Contains( "PlateRead1" ) && !( row["PlateRead1"] is DBNull ) )
                {
                    ProtectRead( (PlateRead)row["PlateRead1"], protectionExpiration );
                }
            }

            // The flag is set even if no selected row matched a hit or read, so the commands stay
            // disabled until the next Execute.
            m_needsRefresh = true;
            EmoMessageBox.Show( TLanguage.GetString( 4706 ), string.Empty, TLanguage.GetString( 19 ), EmoMessageBoxImage.Information );
        }

        /// <summary>
        /// Unprotect a hit.
        /// </summary>
        /// <param name="hit">The hit to unprotect.</param>
        private void UnprotectHit(HitRead hit)
        {
            if (hit.PlatesRead != null)
            {
                var unprotectLprEventAction = ActionBuilder.Build(ActionType.UnprotectLprEvent) as UnprotectLprEventAction;

                if (unprotectLprEventAction != null)
                {
                    unprotectLprEventAction.EventId = hit.Id;
                    unprotectLprEventAction.OriginalTimestamp = hit.Timestamp;
                    unprotectLprEventAction.IsHit = true;

                    // Hits are addressed through the unit of their first plate read, matching
                    // protect and delete.
                    unprotectLprEventAction.Recipient = hit.PlatesRead[0].UnitId;
                    LaunchAction(unprotectLprEventAction);
                }
            }
        }

        /// <summary>
        /// Unprotects a plate read.
        /// </summary>
        /// <param name="plate">The plate read.</param>
        private void UnprotectRead( PlateRead plate )
        {
            var unprotectLprEventAction = ActionBuilder.Build( ActionType.UnprotectLprEvent ) as UnprotectLprEventAction;

            if (unprotectLprEventAction != null)
            {
                unprotectLprEventAction.EventId = plate.Id;
                unprotectLprEventAction.OriginalTimestamp = plate.Timestamp;
                unprotectLprEventAction.IsHit = false;

                unprotectLprEventAction.Recipient = plate.UnitId;
                LaunchAction( unprotectLprEventAction );
            }
        }

        /// <summary>
        /// Unprotects selected hits from the report.
        /// </summary>
        /// <param name="e">The selected hits.</param>
        private void UnprotectSelectedItems( ReportCommandExecutedEventArgs e )
        {
            // Only an explicit No aborts. Any other input from the box continues with the
            // unprotect.
            if ( EmoMessageBox.Show( TLanguage.GetString( 201338105 ), TLanguage.GetString( 201338106 ), TLanguage.GetString( 305 ), TLanguage.GetString( 303 ), EmoMessageBoxImage.Question, EmoMessageBoxInput.No ).Input == EmoMessageBoxInput.No)
            {
                return;
            }

            foreach ( DataRow row in e.SelectedRows )
            {
                // Hit rows are handled before plain reads, in the same order as in
                // ProtectSelectedItems.
                if ( row.Table.Columns.Contains( "HitRead" ) && !( row["HitRead"] is DBNull ) )
                {
                    UnprotectHit( (HitRead)row["HitRead"] );
                }
                else if ( row.Table.Columns.Contains( "PlateRead1" ) && !( row["PlateRead1"] is DBNull ) )
                {
                    UnprotectRead( (PlateRead)row["PlateRead1"] );
                }
            }

            // The flag is set regardless of how many rows were actually unprotected.
            m_needsRefresh = true;
            EmoMessageBox.Show( TLanguage.GetString( 4706 ), string.Empty, TLanguage.GetString( 19 ), EmoMessageBoxImage.Information );
        }
        #endregion

        /// <summary>The time range of a date-time filter, with relative ranges resolved now (null without a filter).</summary>
        protected Lantedor.Sentinel.Windows.Data.DataRanges.DataRange<DateTime> FlattenTime( DateTimeCriteria criteria ) => DateTimeCriteria.FlattenTime( Proxy, criteria );

        /// <summary>The range of whole days of a date filter, with relative ranges resolved now (null without a filter).</summary>
        protected Lantedor.Sentinel.Windows.Data.DataRanges.DataRange<DateTime> FlattenDate( DateTimeCriteria criteria ) => DateTimeCriteria.FlattenDate( Proxy, criteria );
    }
}
