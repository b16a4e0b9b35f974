namespace Lantedor.Archiver.Common.Correlation
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Platform.Common.Core.Converters;
    using Lantedor.Platform.Correlation;
    using Lantedor.Sentinel.Common.DataSet;
    using Lantedor.Sentinel.Common.DataSet.SimpleDB;
    using Lantedor.Sentinel.Common.DataSet.Video;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

    /// <summary>
    /// A <see cref="Lantedor.Platform.Correlation.CorrelationDataSource"/> that offers common properties and methods
    /// that all Lantedor Archiver video event data sources make use of.
    /// </summary>
    public abstract class VideoDataSource : CorrelationDataSource
    {
        /// <summary>
        /// Component part separator for a video key.
        /// </summary>
        private const string KeySeparator = "|";

        /// <summary>
        /// Component part for empty key value of one event.
        /// </summary>
        private const string Empty = "_";

        /// <summary>
        /// The default 30 second query timeout to use when querying data from the Archiver.
        /// </summary>
        protected const int QueryTimeoutMs = 30000;

        /// <summary>
        /// Video event template field for Title.
        /// </summary>
        protected const string Field_Title = "Title";

        /// <summary>
        /// Video Event template field for Description.
        /// </summary>
        protected const string Field_Description = "Description";

        /// <summary>
        /// Video Event template field for ArchiveSourceRole.
        /// </summary>
        protected const string Field_ArchiveSourceId = "ArchiveSourceId";

        /// <summary>
        /// Video Event template field for CameraGuid.
        /// </summary>
        protected const string Field_CameraId = "CameraId";

        /// <summary>
        /// Video Event template field for Time Zone.
        /// </summary>
        protected const string Field_TimeZone = "TimeZone";

        /// <summary>
        /// The default resource dictionary to use when extracting resources.
        /// </summary>
        protected const string DefaultResourceDictionary = "SecurityCenter";

        /// <summary>
        /// The maximum length of a notes field.
        /// </summary>
        protected const int NotesMaxLength = 4000;

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoDataSource"/> class.
        /// </summary>
        protected VideoDataSource()
            : base(false, -1)
        {
        }

        /// <summary>
        /// Gets the proxy instance.
        /// </summary>
        protected IDatastoreProxy Proxy
        {
            // Stays null until Initialize has run, so members that read it, such as
            // ExtractDescription, rely on Initialize being called first.
            get { return _proxy; }
        }

        /// <summary>
        /// The proxy instance.
        /// </summary>
        private IDatastoreProxy _proxy;

        /// <summary>
        /// Gets the types of entities that need to be expanded before calling any remaining operations.
        /// </summary>
        protected override IList<EntityType> RequiredExpansionTypes
        {
            // A new list is returned on every read, so callers cannot change the set of expansion
            // types by editing what they get back.
            get { return new List<EntityType> { EntityType.Camera }; }
        }

        /// <summary>
        /// Gets the role id to use.
        /// </summary>
        protected Guid RoleId { get; private set; }

        /// <summary>
        /// Gets the indicator that the Archiver is initialized.
        /// </summary>
        protected bool IsInitialized { get; private set; }

        /// <summary>
        /// Gets the service format string for fetching an externalized resource by ID (e.g. "{{293}}").
        /// </summary>
        /// <param name="resourceId">The ID of the resource.</param>
        /// <returns>
        /// Service format string for fetching an externalized resource by ID.
        /// </returns>
        public static string TemplateString(int resourceId)
        {
            // Each doubled brace in the format is one literal brace, so resource 293 gives
            // "{{293}}"; single braces here would be read as format items.
            return string.Format("{{{{{0}}}}}", resourceId);
        }

        /// <summary>
        /// Initializes the data source.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="roleId">The role identifier.</param>
        public void Initialize(IDatastoreProxy proxy, Guid roleId)
        {
            // Only the first call takes effect; a later call with another proxy or role id is
            // ignored and raises no error.
            if (IsInitialized)
            {
                return;
            }

            // Checked before any state is set, so a null proxy leaves the instance uninitialized
            // and a later call can still succeed.
            Guard.ArgumentNotNull(proxy, "proxy");

            _proxy = proxy;
            RoleId = roleId;

            base.InitializeDataSource();

            // Set last, so if InitializeDataSource throws, the flag stays false and Initialize may
            // be retried.
            IsInitialized = true;
        }

        /// <summary>
        /// Builds the key to use for correlation video data.
        /// The key is in the format for Camera{Guid}|EventTime{Ticks}|EventType{Number}.
        /// </summary>
        /// <param name="row">The video event to build the key for.</param>
        /// <returns>
        /// The newly built key.
        /// </returns>
        protected static string BuildKey(VideoEventDataSet.VideoEventsRow row)
        {
            // Guid "N" gives 32 hex digits with no separators, so the guid itself never holds the
            // "|" separator; ticks are zero-padded to 19 digits so keys of one camera sort by time
            // as strings, e.g. 5 ticks becomes "0000000000000000005".
            var keyData = new List<string>
                     {
                         row.IsCameraGuidNull() ? Empty : row.CameraGuid.ToString("N"),
                         row.IsEventTimeNull() ? Empty : row.EventTime.Ticks.ToString("D19", CultureInfo.InvariantCulture),
                         row.IsEventTypeNull() ? Empty : row.EventType.ToString(CultureInfo.InvariantCulture)
                     };

            // A row with all three fields null has no key at all and yields null rather than
            // "_|_|_"; a key with some parts present keeps "_" in the empty places.
            return keyData.TrueForAll(s => s == Empty) ? null : string.Join(KeySeparator, keyData);
        }

        /// <summary>
        /// Deconstructs a key from <see cref="BuildKey"/>.
        /// </summary>
        /// <param name="key">The key to deconstruct.</param>
        /// <param name="camera">The camera the event occurred on.</param>
        /// <param name="eventTime">The time the camera event occurred.</param>
        /// <param name="eventType">The type of event to search for.</param>
        /// <returns>
        /// true when successful, false otherwise.
        /// </returns>
        protected bool DeconstructKey(string key, out Guid? camera, out DateTime? eventTime, out uint? eventType)
        {
            camera = null;
            eventTime = null;
            eventType = null;

            try
            {
                if (key != null)
                {
                    // Empty entries are kept so that a missing part is caught by the count check
                    // rather than shifting the remaining parts.
                    var keyParts = key.Split(new[] { KeySeparator }, StringSplitOptions.None);

                    // Exactly three parts are required, matching the camera, time and type order
                    // written by BuildKey.
                    if (keyParts.Length != 3)
                    {
                        Logger?.TraceWarning("Could not deconstruct video data source key: " + key);
                        return false;
                    }

                    if (keyParts[0] != Empty)
                    {
                        // Parse failures throw and fall to the catch below, which logs them and
                        // returns false.
                        camera = Guid.Parse(keyParts[0]);
                    }

                    if (keyParts[1] != Empty)
                    {
                        // The ticks are read back without a DateTimeKind, so the result is
                        // Unspecified whatever kind the row time had.
                        eventTime = new DateTime(long.Parse(keyParts[1], CultureInfo.InvariantCulture));
                    }

                    if (keyParts[2] != Empty)
                    {
                        eventType = uint.Parse(keyParts[2], CultureInfo.InvariantCulture);
                    }

                    // A key of "_|_|_" still succeeds here with all three outputs null.
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger?.TraceWarning(e, "Could not deconstruct video datum key.");
            }

            // Reached for a null key and after a parse failure; outputs already set before the
            // failure may be non-null even though false is returned.
            return false;
        }

        /// <summary>
        /// Extracts the description from the video event row.
        /// </summary>
        /// <param name="row">The database.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>
        /// The description for the video event.
        /// </returns>
        protected string ExtractDescription(VideoEventDataSet.VideoEventsRow row, CultureInfo culture)
        {
            EventType innerEventType;
            int extraData;
            string description;
            // Passing 0 as the third argument and discarding the inner event type and extra data
            // means only the text description is used here.
            EventTypeToNameConverter.GetEventInfos(_proxy, row.EventType, 0, culture, out innerEventType, out extraData, out description);
            return description;
        }

        /// <summary>
        /// Applies the camera filter parsed from the string.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="entityFilter">The entity filter.</param>
        protected void ApplyCameraFilter(EventQuery query, string entityFilter)
        {
            // Tokens that are not guids are logged and skipped, so a filter with no valid guids
            // removes every camera from the query.
            var cameras = new List<Guid>();

            var strGuids = entityFilter?.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (strGuids == null)
            {
                return;
            }

            foreach (var strGuid in strGuids)
            {
                Guid guid;
                if (Guid.TryParse(strGuid, out guid))
                {
                    cameras.Add(guid);
                }
                else
                {
                    Logger?.TraceWarning("Could not apply '" + strGuid + "' as a camera filter. Was expecting a Guid.");
                }
            }

            // Intersect this list of cameras with the cameras we have already queried for.
            var cameraFilter = query.QueryEntities.Keys.Intersect(cameras).ToList();

            // Replace the query entities with the new filtered cameras.
            query.QueryEntities.Clear();
            // Only cameras already in the query survive the intersection, so this filter can
            // narrow the query but never add a camera to it.
            cameraFilter.ForEach(camera => query.AddEntityToQuery(camera, EntityType.Camera));
        }
    }
}
