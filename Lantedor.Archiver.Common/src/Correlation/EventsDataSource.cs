/*
 * Exposes camera events from the report manager as correlation data. It advertises search
 * parameters and report columns, translates an incoming correlation query into a camera event
 * query, runs it, and turns every video event row it can key into a Datum handed to the caller's
 * callback. ProcessCorrelationQuery drives the flow: ConvertQuery (with ApplyAdditionalFilters
 * mapping chosen display strings back through two static lookup tables), then QueryAsync, then
 * ConvertToDatums and BuildDatum for each returned table. The dictionary keys offered as
 * categorical choices are the same strings later looked up, so a chosen value must come back
 * exactly as offered. Rows without a usable key are dropped with a warning.
 */
using Lantedor.Correlation;
using Lantedor.Diagnostics.Logging;
using Lantedor.Platform.Common.Enumerations.Correlation;
using Lantedor.Platform.Correlation;
using Lantedor.Platform.Correlation.Helpers;
using Lantedor.Platform.Correlation.Models;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.DataSet.Correlation;
using Lantedor.Sentinel.Common.DataSet.ReportQuery;
using Lantedor.Sentinel.Common.DataSet.VideoEventDataSet;
using Lantedor.Sentinel.Common.DataSet.Video;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Correlation;
using Lantedor.Synergis.Routables.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Archiver.Common.Correlation
{
    /// <summary>
    /// Represents the events data source for correlation
    /// </summary>
    public sealed class EventsDataSource : VideoDataSource
    {
        #region Events Table Fields

        /// <summary>
        /// Key written into each Datum's AdditionalParameters by BuildDatum, and also the field
        /// name of the first report column.
        /// </summary>
        private const string Field_EventName = "EventName";

        private const string Field_EventTimestamp = "EventTimestamp";

        /// <summary>
        /// Present in a Datum only when the row has a media type Guid; read by the media type
        /// report column and the descriptor field.
        /// </summary>
        private const string Field_MediaTypeName = "MediaTypeName";

        /// <summary>
        /// Holds the media type Guid as text produced by
        /// CorrelationDataSource.Format.ToStringDetail, written next to the localized name.
        /// </summary>
        private const string Field_MediaTypeId = "MediaTypeId";

        /// <summary>
        /// Written only for motion percentage events that carry a value, formatted with the
        /// invariant culture so it parses the same in every locale.
        /// </summary>
        private const string Field_MotionPercent = "MotionPercent";

        #endregion

        #region Query Fields

        /// <summary>
        /// Query field indicating the list of event types to retrieve.
        /// </summary>
        public const string Field_Query_EventTypes = "EventTypes";

        /// <summary>
        /// Query field indicating the list of media types to retrieve.
        /// </summary>
        public const string Field_Query_MediaTypes = "MediaTypes";

        /// <summary>
        /// Query field indicating the minimum threshold for motion percentage.
        /// </summary>
        public const string Field_Query_MotionPercentage = "MotionPercentage";

        /// <summary>
        /// Query field indicating the pattern for the description.
        /// </summary>
        public const string Field_Query_Description = "Description";

        /// <summary>
        /// Query field indicating the camera ids to get events for.
        /// </summary>
        public const string Field_Query_CameraId = "CameraId";

        #endregion

        #region Fields

        /// <summary>
        /// Maps a localized media type label to its group of streaming type Guids; the label comes
        /// from the resource id of the group's first Guid. Built once at type initialization, and
        /// ToDictionary throws if two groups yield the same label, so labels must be distinct.
        /// </summary>
        private static readonly Dictionary<string, ReadOnlyCollection<Guid>> __mediaTypesMapping = StreamingType.AllKnownStreamingTypes.Select(g => new { ResourceId = StreamingType.GetStreamingTypeResourceId(g[0]), StreamingTypes = g })
                                                                                                                                       .Select(g => new { Filter = TemplateString(g.ResourceId), g.StreamingTypes })
                                                                                                                                       .ToDictionary(g => g.Filter, g => g.StreamingTypes);

        /// <summary>
        /// Maps the template name of each EventType accepted by EventBuilder.IsCameraEvent back to
        /// that enum value. Like the media map, names must be distinct or type initialization
        /// fails, and these keys are the only event type tokens ApplyAdditionalFilters can resolve.
        /// </summary>
        private static readonly Dictionary<string, EventType> __cameraEventsMapping = ((EventType[])Enum.GetValues(typeof(EventType)))
                                                                                                       .Where(EventBuilder.IsCameraEvent)
                                                                                                       .ToDictionary(e => TemplateString(EventBuilder.GetName(e)), e => e);

        private static readonly EventType[] AllEventTypes = (EventType[])Enum.GetValues(typeof(EventType));

        #endregion

        //== Properties ==========================================================================

        /// <inheritdoc />
        public override Guid DataType => CorrelationDataTypes.Events.CameraEventId;


        /// <inheritdoc />
        public override string DataTypeName => CorrelationDataSource.Format.Template(Resources.Localization._17100_Camera_events);


        /// <inheritdoc />
        protected override bool IsEventDriven => false;


        /// <inheritdoc />
        protected override bool IsInitiallyEnabled => true;


        /// <inheritdoc />
        protected override bool SupportsTemporalSearch => false;


        /// <inheritdoc />
        protected override bool SupportsSpatialSearch => false;


        /// <inheritdoc />
        protected override IList<EntityType> SupportedCustomFieldEntityTypes => new List<EntityType>
                                                                                {
                                                                                    EntityType.Device
                                                                                };

        /// <inheritdoc />
        protected override IList<CorrelationSupportedSearchParameter> SupportedSearchParameters
        {
            // Builds a new list on every read. The two categorical parameters list the dictionary
            // keys, which is what lets ApplyAdditionalFilters look each chosen token back up.
            get
            {
                List<CorrelationSupportedSearchParameter> supportedSearchParameters = new List<CorrelationSupportedSearchParameter>();

                // Event type choices are the camera event names from __cameraEventsMapping,
                // compared only for equality.
                supportedSearchParameters.Add(CorrelationSupportedSearchParameter.BuildCategorical(
                                                  Field_Query_EventTypes,
                                                  __cameraEventsMapping.Keys.ToArray(),
                                                  TemplateString(Resources.Localization._841_Event_type), true)
                                                                                 .WithComparisons(ParameterComparison.Equal));

                // Media type choices are the labels from __mediaTypesMapping; each chosen label
                // expands to several streaming type Guids.
                supportedSearchParameters.Add(CorrelationSupportedSearchParameter.BuildCategorical(
                                                  Field_Query_MediaTypes,
                                                  __mediaTypesMapping.Keys.ToArray(),
                                                  TemplateString(Resources.Localization._268435636_Media_type), true)
                                                                                 .WithComparisons(ParameterComparison.Equal));

                // Camera filter accepts only Device entities; the raw value is passed to
                // ApplyCameraFilter.
                supportedSearchParameters.Add(CorrelationSupportedSearchParameter.BuildEntity(
                                                  Field_Query_CameraId,
                                                  TemplateString(Resources.Localization._8268_Camera),
                                                  true,
                                                  new List<EntityType> { EntityType.Device })
                                                                                 .WithComparisons(ParameterComparison.Equal));

                // Integer from 1 to 100 matched with greater-than-or-equal; ApplyAdditionalFilters
                // parses it into ValueFilter.
                supportedSearchParameters.Add(CorrelationSupportedSearchParameter.BuildInt(
                                                  Field_Query_MotionPercentage,
                                                  TemplateString(Resources.Localization._2564_Motion_percentage),
                                                  true, 1, 100)
                                                                                 .WithComparisons(ParameterComparison.GreaterThanOrEqual));

                // Description text is capped at NotesMaxLength and matched as a prefix through
                // DescriptionFilter.
                supportedSearchParameters.Add(CorrelationSupportedSearchParameter.BuildString(
                                                  Field_Query_Description,
                                                  TemplateString(Resources.Localization._118_Description),
                                                  true).WithMaxLength(NotesMaxLength)
                                                       .WithComparisons(ParameterComparison.BeginsWith));

                return supportedSearchParameters;
            }
        }


        /// <inheritdoc />
        protected override IList<CorrelationReportColumn> ReportColumns => new List<CorrelationReportColumn>
                                                                           {
                                                                               new()
                                                                               {
                                                                                   // Each FieldName here matches a key BuildDatum
                                                                                   // writes into AdditionalParameters, so the column
                                                                                   // reads its value from there; the time zone column
                                                                                   // is carried but hidden.
                                                                                   FieldName = Field_EventName,
                                                                                   DisplayName = TemplateString(Resources.Localization._1893_Event),
                                                                                   RenderType = FieldType.Text,
                                                                                   ValueType = UnderlyingType.String,
                                                                                   IsDisplayed = true
                                                                               },
                                                                               new()
                                                                               {
                                                                                   FieldName = Field_Query_CameraId,
                                                                                   DisplayName = TemplateString(Resources.Localization._1450_Camera_name),
                                                                                   RenderType = FieldType.Entity,
                                                                                   ValueType = UnderlyingType.Guid,
                                                                                   IsDisplayed = true
                                                                               },
                                                                               new()
                                                                               {
                                                                                   FieldName = Field_Query_Description,
                                                                                   DisplayName = TemplateString(Resources.Localization._118_Description),
                                                                                   RenderType = FieldType.Text,
                                                                                   ValueType = UnderlyingType.String,
                                                                                   IsDisplayed = true
                                                                               },
                                                                               new()
                                                                               {
                                                                                   FieldName = Field_MediaTypeName,
                                                                                   DisplayName = TemplateString(Resources.Localization._268435636_Media_type),
                                                                                   RenderType = FieldType.Text,
                                                                                   ValueType = UnderlyingType.String,
                                                                                   IsDisplayed = true
                                                                               },
                                                                               new()
                                                                               {
                                                                                   FieldName = Field_TimeZone,
                                                                                   DisplayName = TemplateString(Resources.Localization._316_Time_zone),
                                                                                   RenderType = FieldType.Text,
                                                                                   ValueType = UnderlyingType.String,
                                                                                   IsDisplayed = false
                                                                               }
                                                                           };

        //== Internal methods ====================================================================

        internal CameraEventQuery ConvertQuery(CorrelationDataSourceQuery query)
        {
            // The device time zone flag goes through the constructor, and identity and token
            // values are copied straight across.
            CameraEventQuery result = new CameraEventQuery(query.UseDeviceTimeZone)
                                      {
                                          Instigator = query.Instigator,
                                          UserToImpersonate = query.UserToImpersonate,
                                          TokenString = query.TokenString,
                                          QueryEntities = query.QueryEntities
                                      };

            // Zero or a negative count leaves whatever maximum the CameraEventQuery constructor
            // set.
            if (query.MaxResultsCount > 0)
            {
                result.MaxResultsCount = query.MaxResultsCount;
            }
            // A null range likewise keeps the constructor's TimeRange rather than overwriting it
            // with null.
            if (query.TimeRange is not null)
            {
                result.TimeRange = query.TimeRange;
            }

            // The null-conditional test skips both a null and an empty parameter collection.
            if (query.AdditionalParameters?.Any() == true)
            {
                ApplyAdditionalFilters(result, query.AdditionalParameters);
            }
            if (query.CustomFields?.Any() == true)
            {
                result.CustomFields.AddRange(query.CustomFields);
            }

            // Adds this source's RoleId, the same id every produced Datum carries as SourceRole.
            result.TargetRoles.Add(RoleId);

            return result;
        }

        /// <summary>
        /// Returns an empty list for a null table; rows BuildDatum rejects are logged and skipped,
        /// and the remaining rows keep their table order.
        /// </summary>
        internal IList<Datum> ConvertToDatums(VideoEventsDataTable resultDataTable, CultureInfo culture)
        {
            List<Datum> datums = new List<Datum>();

            if (resultDataTable != null)
            {
                // The foreach casts each DataRow to VideoEventsRow as it iterates.
                foreach (VideoEventsRow row in resultDataTable.Rows)
                {
                    if (BuildDatum(row, culture, out Datum newDatum))
                    {
                        datums.Add(newDatum);
                    }
                    else
                    {
                        Logger.TraceWarning("VideoEventsRow could not be converted into a datum. Missing basic fields.");
                    }
                }
            }

            return datums;
        }

        //== Private ==============================================================================

        private bool BuildDatum(VideoEventsRow row, CultureInfo culture, out Datum datum)
        {
            // BuildKey supplies the Datum's SourceId; a null, empty or whitespace key means the
            // row yields no datum.
            string key = BuildKey(row);

            if (key != null && !string.IsNullOrWhiteSpace(key))
            {
                Dictionary<string, string> additionalParameters = new Dictionary<string, string>();

                // A row without an event time keeps DateTime.MinValue as its timestamp.
                var timestampUtc = DateTime.MinValue;
                if (!row.IsEventTimeNull())
                {
                    // ToUniversalTime treats a DateTime of Unspecified kind as local time and
                    // leaves one already marked Utc unchanged.
                    timestampUtc = row.EventTime.ToUniversalTime();
                }

                if (!row.IsTimeZoneNull())
                {
                    additionalParameters.Add(Field_TimeZone, row.TimeZone);
                }

                if (!row.IsCameraGuidNull())
                {
                    // The camera Guid is stored as text, matching the Entity/Guid report column
                    // and the descriptor's camera field.
                    additionalParameters.Add(Field_Query_CameraId, CorrelationDataSource.Format.ToStringDetail(row.CameraGuid));
                }

                // Notes become the description by default; a motion percentage event replaces it
                // below.
                string description = row.IsNotesNull() ? String.Empty : row.Notes;

                if (!row.IsMediaTypeGuidNull())
                {
                    var guid = row.MediaTypeGuid;
                    additionalParameters.Add(Field_MediaTypeId, CorrelationDataSource.Format.ToStringDetail(guid));

                    // The media type name is localized in the query's culture, so one query
                    // returns names in a single language.
                    var mediaType = TLanguage.GetString(StreamingType.GetStreamingTypeResourceId(guid), culture);
                    additionalParameters.Add(Field_MediaTypeName, mediaType);
                }

                // Stays empty when the row has no event type, which leaves the title empty too.
                var eventName = String.Empty;

                // build title/description
                if (!row.IsEventTypeNull())
                {
                    // For a motion event with value 42, MotionPercent becomes "42" and the
                    // description becomes "42%", discarding any notes.
                    if (row.EventType == (uint)EventType.MotionPercentagesOptimized && !row.IsValueNull())
                    {
                        additionalParameters.Add(Field_MotionPercent, row.Value.ToString(CultureInfo.InvariantCulture));
                        description = $"{row.Value}%";
                    }

                    // ExtractDescription supplies the event name, which is stored both as
                    // EventName and below as the title.
                    eventName = ExtractDescription(row, culture);
                    additionalParameters.Add(Field_EventName, eventName);
                }

                // Title and Description are always added, even when empty, so the descriptor
                // templates that read them always find a key.
                additionalParameters.Add(Field_Title, eventName);
                additionalParameters.Add(Field_Query_Description, description);

                // The row provides no position, so Location is the empty coordinate.
                datum = new Datum
                        {
                            SourceRole = RoleId,
                            DataType = DataType,
                            Location = Geometry.Coordinate.Empty,
                            TimestampUtc = timestampUtc,
                            SourceId = key,
                            AdditionalParameters = additionalParameters
                        };
                return true;
            }

            // The out value is null whenever false is returned, so callers must check the result
            // first.
            datum = null;
            return false;
        }

        /// <inheritdoc />
        protected override DatumVisualModel GetDatumDescriptor()
        {
            // Title and Description templates read the two keys BuildDatum always writes; the
            // timestamp field converts TimestampUtc to local time when it is displayed.
            return new DatumVisualModel
                   {
                       IsVisible = true,
                       ForegroundColor = FieldTemplate.BuildStringTemplate("white"),
                       Title = FieldTemplate.BuildPropertyTemplate(Field_Title),
                       Description = FieldTemplate.BuildPropertyTemplate(Field_Query_Description),
                       Icon = IconTemplate.BuildShapeTemplate("M0,0 M24,24 M4.12415 3.06642C3.85742 2.99495 3.58325 3.15324 3.51178 3.41997L2.34709 7.76664C2.27634 8.03069 2.43076 8.30203 2.69265 8.37679L2.29337 9.86691C2.00749 10.9338 2.64065 12.0305 3.70758 12.3164L7.06621 13.2163L6.28129 15.9635L3.20819 16.9879V16.063C3.20819 15.5107 2.76048 15.063 2.20819 15.063V21.063C2.76048 21.063 3.20819 20.6153 3.20819 20.063V18.8853L6.90054 17.6545C7.4329 17.477 7.84339 17.0483 7.99755 16.5087L8.80511 13.6823L14.7962 15.2876C15.8632 15.5735 16.9599 14.9403 17.2457 13.8734L18.2485 10.1308L20.9942 8.46207C21.3703 8.23352 21.289 7.66573 20.864 7.55183L4.12415 3.06642ZM3.74226 10.2551L4.14152 8.76509L15.2853 11.751C15.4171 11.7864 15.5577 11.7663 15.6744 11.6954L16.3935 11.2583L15.7968 13.4852C15.7254 13.7519 15.4512 13.9102 15.1845 13.8387L4.09581 10.8675C3.82908 10.796 3.67079 10.5219 3.74226 10.2551 M22.47 10.1031L21.0922 9.73387L19.2817 10.9796L18.4117 14.2261L21.1674 14.9645L22.47 10.1031Z"),
                       Fields = new List<KeyValuePair<string, FieldTemplate>>
                                {
                                    new(TemplateString(Resources.Localization._2528_Camera_name),
                                        FieldTemplate.BuildPropertyTemplate(Field_Query_CameraId, FieldType.Entity)),
                                    new(TemplateString(Resources.Localization._2045_Source),
                                        FieldTemplate.BuildPropertyTemplate(Field_ArchiveSourceId, FieldType.Entity)),
                                    new(TemplateString(Resources.Localization._268435636_Media_type),
                                        FieldTemplate.BuildPropertyTemplate(Field_MediaTypeName, FieldType.Text)),
                                    new(TemplateString(Resources.Localization._2332_Timestamp),
                                        FieldTemplate.BuildExpressionTemplate("ASDATETIME(TimestampUtc).ToLocalTime().ToString()"))
                                },
                       ResourceDictionary = DefaultResourceDictionary
                   };
        }

        /// <inheritdoc />
        protected override async Task ProcessCorrelationQuery(CorrelationDataSourceQuery query, Action<IList<Datum>> rowsReady, CancellationToken cancellation)
        {
            // Debug is null-conditional, so this trace is skipped when debug logging is off.
            Logger.Debug?.TraceMethod("Received query");

            int datumCount = 0;
            // An empty culture name falls back to TLanguage.CurrentCulture; an unknown name makes
            // the CultureInfo constructor throw CultureNotFoundException.
            CultureInfo culture = string.IsNullOrEmpty(query.CultureName) ? TLanguage.CurrentCulture : new CultureInfo(query.CultureName);

            // Convert from CorrelationDataSourceQuery to CameraEventQuery
            var cameraEventQuery = ConvertQuery(query);

            // Request the data
            var cameraEventResults = await Proxy.ReportManager.QueryAsync(cameraEventQuery, timeout: TimeSpan.FromMilliseconds(QueryTimeoutMs), cancellation);
            // Convert the response to the expected format
            foreach (var queryResult in cameraEventResults?.Results)
            {
                // Only the first table of each result is read; if it is not a VideoEventsDataTable
                // the cast yields null and ConvertToDatums returns an empty list.
                var cameraEventTable = queryResult.Result.Tables[0] as VideoEventsDataTable;

                // The callback can therefore be invoked once per result, and a result whose rows
                // all fail conversion produces no call.
                IList<Datum> datums = ConvertToDatums(cameraEventTable, culture);
                if (datums.Any())
                {
                    // Running total across all results, used only for the closing log line.
                    datumCount += datums.Count();
                    rowsReady(datums);
                }
            }


            // Logs the total count of datums passed to rowsReady.
            Logger.TraceDebug($"Correlation query resulted in {datumCount} records");
        }

        /// <summary>
        /// Parameters are grouped by field name and only the first entry of each group is used, so
        /// a repeated field keeps its first value. Unknown field names are logged and skipped
        /// without stopping the rest.
        /// </summary>
        private void ApplyAdditionalFilters(CameraEventQuery cameraEventQuery, Collection<CorrelationSearchParameter> additionalParameters)
        {
            foreach (var filter in additionalParameters.GroupBy(p => p.FieldName))
            {
                switch (filter.Key)
                {
                    case Field_Query_EventTypes:
                        // Events is cleared first so only the chosen types remain; if the
                        // parameter or its value is null, Events is left empty.
                        cameraEventQuery.Events.Clear();
                        var parameterEvents = filter.FirstOrDefault();
                        // The value is comma separated and each token must match a key exactly,
                        // without trimming; "A,B" adds two events, while an unknown token makes
                        // the dictionary indexer throw KeyNotFoundException.
                        parameterEvents?.Value?.Split(',')?.Select(token => __cameraEventsMapping[token])
                                       ?.ForEach(eventType => cameraEventQuery.Events.Add(eventType));
                        continue;
                    case Field_Query_MediaTypes:
                        // MediaTypes is replaced by the flattened Guids of every named group, so
                        // two labels of three Guids each give six; a missing value sets MediaTypes
                        // to null.
                        cameraEventQuery.MediaTypes = filter.FirstOrDefault()?.Value?.Split(',')?.SelectMany(token => __mediaTypesMapping[token])?.ToList();
                        continue;
                    case Field_Query_MotionPercentage:
                        var motionPercentage = filter.FirstOrDefault()?.Value;
                        if (motionPercentage != null)
                        {
                            // Parsed with the invariant culture, so "25" becomes 25; non-numeric
                            // text throws FormatException.
                            cameraEventQuery.ValueFilter = int.Parse(motionPercentage, CultureInfo.InvariantCulture);
                        }
                        continue;
                    case Field_Query_Description:
                        // A missing value becomes an empty string.
                        cameraEventQuery.DescriptionFilter = filter?.FirstOrDefault()?.Value ?? String.Empty;
                        continue;
                    case Field_Query_CameraId:
                        // The camera value is passed through as raw text, or as an empty string
                        // when absent.
                        ApplyCameraFilter(cameraEventQuery, filter?.FirstOrDefault()?.Value ?? String.Empty);
                        continue;

                    default:
                        // Logs the unknown field name and moves on to the next group.
                        Logger.TraceWarning("Trying to apply an unknown correlation condition filter: " + filter.Key);
                        continue;
                }
            }
        }
    }
}
