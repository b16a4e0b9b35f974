/*
 * Represents one node of a compound report filter. Each node holds one inner criteria, a field
 * name, an operator, an expression type (AND by default) and an optional list of child nodes. For
 * XML persistence the children are kept as an XML string and the inner criteria as a JSON string;
 * both are rebuilt lazily on first read and cached. ConvertToReportQueryFilters maps a node to
 * read or hit query filters for the datastore, choosing by its name constant and the runtime type
 * of its criteria. GetEnhancedSearchOperatorType, GetFilterCriteriaValue and GetSummary turn the
 * same data into localized display text, and the summary walks the node and its direct children.
 */
#nullable enable

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Xml.Serialization;

    using Lantedor.Directory.Proxy.Helpers;
    using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
    using ReportQueryFilters = Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
    using Lantedor.Platform.Maps.Filters;
    using Lantedor.Platform.Windows.Controls.Filters;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.Fields;
    using Lantedor.Synergis.Reporting.AutoVu.Enumerations;
    using Lantedor.Synergis.Reporting.AutoVu.Helpers;
    using Lantedor.Synergis.Windows.Data.Criterias;
    using Lantedor.Threading;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// The Enhanced criteria is used to build complex filter which contains multiple criteria.
    /// </summary>
    [XmlRoot]
    public class EnhancedCriteria : Criteria
    {
        #region Fields
        /// <summary>
        /// Cache of the list rebuilt from SerializedChildren; the Children setter fills it together
        /// with the XML string so both match after each assignment.
        /// </summary>
        private List<EnhancedCriteria> m_children;
        /// <summary>
        /// Cache of the object rebuilt from SerializedCriteria; the Criteria setter clears it so
        /// the next read parses the newly stored JSON.
        /// </summary>
        private Criteria m_criteria;
        /// <summary>
        /// Shared by every instance of the class; SetMetadataNameList clears and refills it from
        /// the datastore settings.
        /// </summary>
        private static List<string> s_metadataNameList = new List<string>();
        #endregion Fields

        #region Properties
        /// <summary>
        /// Gets or sets the expression type used to combine this criteria.
        /// </summary>
        [XmlAttribute]
        public ReportQueryFilters.ExpressionType ExpressionType { get; set; } = ReportQueryFilters.ExpressionType.AND;

        /// <summary>
        /// Gets or sets Children
        /// </summary>
        [XmlIgnore]
        public List<EnhancedCriteria>? Children
        {
            // Deserializes only on a read where nothing is cached and an XML string exists; with
            // no XML string the getter returns null.
            get
            {
                // Once a list is cached it is returned as is, without looking at
                // SerializedChildren again.
                if (m_children == null && this.SerializedChildren != null)
                {
                    using TextReader reader = new StringReader(this.SerializedChildren);

                    // The serializer type must be the same List<EnhancedCriteria> the setter
                    // writes with, or the stored XML would not read back.
                    var xmlSerializer = new XmlSerializer(typeof(List<EnhancedCriteria>));
                    // Each deserialized child carries its own SerializedChildren and
                    // SerializedCriteria strings, so deeper levels are rebuilt only when their own
                    // getters are read.
                    m_children = (List<EnhancedCriteria>)xmlSerializer.Deserialize(reader);
                }

                // Returns the same list instance on every later read, so changes made to its items
                // are seen by all callers.
                return m_children;
            }

            // Writes the list to XML first and then caches the same instance, so the getter hands
            // back exactly the assigned list without parsing it.
            set
            {
                using StringWriter writer = new StringWriter(new StringBuilder());

                var children = value;

                // The XmlSerializer walks every child, and each child's XML-visible properties
                // include its own serialized strings, so the whole subtree ends up in this one
                // text.
                XmlSerializer serializer = new XmlSerializer(typeof(List<EnhancedCriteria>));
                serializer.Serialize(writer, children);
                // The full XML document is kept as a single string so it can be stored in the
                // parent's Children attribute.
                this.SerializedChildren = writer.GetStringBuilder().ToString();

                // Caching after serializing means the cache is only updated once the XML has been
                // written without an exception.
                m_children = value;
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="Criteria"/> for the search. Which can be any type of criteria.
        /// </summary>
        [XmlIgnore]
        public Criteria? Criteria
        {
            // Parses the JSON only while nothing is cached; the concrete class comes from the type
            // name the serializer wrote under DependencyObjectType.SystemType, because the JSON
            // alone does not say which Criteria subclass to build.
            get
            {
                if (m_criteria == null && this.SerializedCriteria != null)
                {
                    // Parsed into a JObject first so that entries can be removed and the type name
                    // read before any object is created.
                    JObject? criteriaJson = (JObject?)JsonConvert.DeserializeObject(this.SerializedCriteria);
                    // The Dispatcher entry written by the serializer is dropped before ToObject,
                    // so the converter does not try to rebuild it from JSON.
                    criteriaJson?.Property("Dispatcher")?.Remove();
                    var typeName = (string?)criteriaJson?["DependencyObjectType"]?["SystemType"];
                    // Type.GetType resolves the stored name; a name that cannot be resolved leaves
                    // type null.
                    var type = typeName == null ? null : Type.GetType(typeName);
                    // Only types deriving from Criteria may be built from the stored name; any
                    // other type stops here with an InvalidCastException.
                    if (type != null && !typeof(Criteria).IsAssignableFrom(type))
                    {
                        throw new InvalidCastException($"Type '{type.FullName}' is not a criteria type.");
                    }

                    // The JObject is converted into the resolved concrete type and cached, so
                    // later reads return this same instance.
                    m_criteria = criteriaJson == null ? null : (Criteria)criteriaJson.ToObject(type!)!;
                }

                return m_criteria;
            }

            // Stores the value only as JSON and clears the cache, so the next read returns a new
            // instance built from that JSON rather than the object assigned here.
            set
            {
                this.SerializedCriteria = JsonConvert.SerializeObject(value);
                m_criteria = null;
            }
        }

        /// <summary>
        /// The value of the filter
        /// </summary>
        [XmlIgnore]
        public FilterBase? FilterValue { get; set; }

        /// <summary>
        /// The filter id
        /// </summary>
        [XmlAttribute]
        public Guid Id { get; set; }

        /// <summary>
        /// Field name we are single click searching on.
        /// </summary>
        [XmlAttribute]
        public string? Name { get; set; }

        /// <summary>
        /// The Operator type, eg Equals, NotEquals etc.
        /// </summary>
        [XmlAttribute]
        public FieldRangeType OperatorType { get; set; } = FieldRangeType.Equals;

        /// <summary>
        /// The Value of the filter
        /// </summary>
        [XmlIgnore]
        public string? SearchCriteriaValue { get; set; }

        /// <summary>
        /// Gets or sets the serialized dictionary containing the children criterias.
        /// </summary>
        [XmlAttribute("Children")]
        public string? SerializedChildren { get; set; }

        /// <summary>
        /// The serialized criteria object.
        /// </summary>
        [XmlAttribute("Criteria")]
        public string? SerializedCriteria { get; set; }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the EnhancedCriteria class.
        /// This constructor is needed for XML serialization. Don't use for building search filters.
        /// </summary>
        public EnhancedCriteria()
        {
        }

        /// <summary>
        /// Initializes a new instance of the EnhancedCriteria class.
        /// </summary>
        /// <param name=enhancedCriteria"></param>
        public EnhancedCriteria(EnhancedCriteria enhancedCriteria)
        {
            // Each child is copied recursively through this same constructor and assigned through
            // the Children setter, which also writes SerializedChildren for the copy.
            this.Children = enhancedCriteria.Children?.Select(x => new EnhancedCriteria(x)).ToList();
            // Going through both properties serializes the source criteria to JSON; the copy's
            // getter later builds its own instance from that text, so the two nodes do not share a
            // criteria object.
            this.Criteria = enhancedCriteria.Criteria;
            this.ExpressionType = enhancedCriteria.ExpressionType;
            this.Id = enhancedCriteria.Id;
            this.Name = enhancedCriteria.Name;
            this.OperatorType = enhancedCriteria.OperatorType;
            // FilterValue is assigned by reference, so the copy and the source share one filter
            // object.
            this.FilterValue = enhancedCriteria.FilterValue;
        }
        #endregion Constructors

        /// <summary>
        /// Sets the list of Metadata fields
        /// </summary>
        /// <param name="proxy"></param>
        public static void SetMetadataNameList(IDatastoreProxy proxy)
        {
            // Clearing first means a call whose settings hold no metadata values leaves the list
            // empty instead of keeping names from an earlier call.
            s_metadataNameList.Clear();
            var systemConfiguration = proxy.EntityManager.SystemConfiguration;
            // When the system configuration is null, the settings lookup is skipped and the list
            // stays empty.
            var licenseSettings = systemConfiguration is null ? null : LicensePlateManagementHelper.GetLicensePlateManagementSettings(systemConfiguration);
            if (licenseSettings?.ReportSettings?.MetadataValues is not null)
            {
                foreach (var item in licenseSettings.ReportSettings.MetadataValues)
                {
                    // Only the field name of each metadata value is kept; duplicates are added as
                    // they come.
                    s_metadataNameList.Add(item.FieldName);
                }
            }
        }

        /// <summary>
        /// Convert <see cref="EnhancedCriteria"/> to <see cref="IReportQueryFilter"/>
        /// </summary>
        /// <param name="proxy"></param>
        /// <returns>IReportQueryFilter.</returns>
        public List<IReportQueryFilter>? ConvertToReportQueryFilters(IDatastoreProxy proxy)
        {
            // At most one branch of the chain below runs: the first whose name constant and
            // criteria type both match. Name-specific branches come before the generic
            // StringCriteria and vehicle branches, so a StringCriteria whose Name matches the
            // second constant becomes a location filter rather than an extra-field entry.
            var filters = new List<IReportQueryFilter>();

            // The region count check makes a location criteria with no regions skip this branch
            // and fall through to the later tests.
            if (this.Name == "377BFB86-A958-45E2-8E75-7C71363AD30F" && this.Criteria is LocationCriteria regionCollection && regionCollection.Regions.Count > 0)
            {
                // Every filter built in this method carries this node's ExpressionType, Id and
                // OperatorType, so the datastore can combine it with its siblings.
                filters.AppendLocationFilter(regionCollection, this.ExpressionType, this.OperatorType, this.Id);
            }
            else if (this.Name == "511BD5BC-AD14-43EE-BD1B-EA9A50FD3FE9" && this.Criteria is StringCriteria regionNames)
            {
                // The string value is treated as serialized regions and wrapped in a new
                // LocationCriteria, so the same extension method builds the filter as in the
                // branch above.
                var savedRegionCollection = new LocationCriteria { SerializedRegions = regionNames.Value };
                filters.AppendLocationFilter(savedRegionCollection, this.ExpressionType, this.OperatorType, this.Id);
            }
            else if (this.Name == "92DE14E6-6B70-4EDA-9223-37B55AEF01F8" && this.Criteria is CustomFieldCriteria customFieldCriteria)
            {
                // Custom fields pass their FilterValues through unchanged as the read filter
                // value.
                filters.Add(new ReadReportQueryFilter
                {
                    Name = ReportQueryFilters.ReadFilter.CustomFields,
                    ExpressionType = this.ExpressionType,
                    Id = this.Id,
                    OperatorType = this.OperatorType,
                    Value = customFieldCriteria.FilterValues,
                });
            }
            else if (this.Name == "E6180745-1471-451C-8A41-7C38CAAC1C6B" && this.Criteria is DateTimeCriteria dateTimeCriteria)
            {
                // FlattenTime needs the proxy; the flattened value, not the original criteria,
                // becomes the filter value.
                var flatDateTimeFilter = DateTimeCriteria.FlattenTime(proxy, dateTimeCriteria);
                filters.Add(new ReadReportQueryFilter
                {
                    Name = ReportQueryFilters.ReadFilter.DateTime,
                    ExpressionType = this.ExpressionType,
                    Id = this.Id,
                    OperatorType = this.OperatorType,
                    Value = flatDateTimeFilter,
                });
            }
            else if (this.Name == "18C7A14B-101F-470B-B92A-7DD355B8BFD8" && this.Criteria is BooleanCriteria booleanCriteria)
            {
                // Three name constants accept a BooleanCriteria, and each maps its Value to a
                // different filter: Multi and Mmr read filters, and the Processed hit filter.
                filters.Add(new ReadReportQueryFilter
                {
                    Name = ReportQueryFilters.ReadFilter.Multi,
                    ExpressionType = this.ExpressionType,
                    Id = this.Id,
                    OperatorType = this.OperatorType,
                    Value = booleanCriteria.Value,
                });
            }
            else if (this.Name == "F4057E82-0B8C-480E-A991-680974ECB827" && this.Criteria is BooleanCriteria mmrCriteria)
            {
                filters.Add(new ReadReportQueryFilter
                {
                    Name = ReportQueryFilters.ReadFilter.Mmr,
                    ExpressionType = this.ExpressionType,
                    Id = this.Id,
                    OperatorType = this.OperatorType,
                    Value = mmrCriteria.Value,
                });
            }
            else if (this.Name == "84856A44-10FA-446C-9AFB-8E835A9B3579" && this.Criteria is PlateCriteria plateCriteria)
            {
                // The approximate plate string is split on the separators PlateValidator accepts
                // and each part is trimmed; ToList later materializes the sequence before it is
                // wrapped in a collection.
                var plates = PlateValidator.SplitPlateListOnValidSeparators(plateCriteria.GetApproximateStringPlate()).Select(p => p.Trim());

                filters.Add(new ReadReportQueryFilter
                {
                    Name = ReportQueryFilters.ReadFilter.PlateList,
                    ExpressionType = this.ExpressionType,
                    Id = this.Id,
                    OperatorType = this.OperatorType,
                    Value = new Collection<string>(plates.ToList()),
                });
            }
            else if (this.Name == "D8D19EA3-05BE-4403-8E4A-EBBD257056B1" && this.Criteria is EnumCriteria<HitType> hitType && hitType.ItemsList != null)
            {
                // Each selected item is converted to the contracts enumeration, and items whose
                // conversion returns null are dropped; for example, three selected items of which
                // one converts to null give a collection of two.
                var enums = hitType.ItemsList;

                var hitTypes = new List<Lantedor.LicensePlateManagement.Contracts.Enumerations.HitType>();
                foreach (var item in enums)
                {
                    var type = AutoVuReport.HitTypeConverter((HitType)item);
                    if (type.HasValue)
                    {
                        hitTypes.Add(type.Value);
                    }
                }

                // If no item converts, no filter is added here, and the empty list then makes the
                // method return null.
                if (hitTypes.Any())
                {
                    filters.Add(new HitReportQueryFilter
                    {
                        Name = ReportQueryFilters.HitFilter.Type,
                        ExpressionType = this.ExpressionType,
                        Id = this.Id,
                        OperatorType = this.OperatorType,
                        Value = new Collection<Lantedor.LicensePlateManagement.Contracts.Enumerations.HitType>(hitTypes),
                    });
                }
            }
            else if (this.Name == "CB6F9F85-AAFD-49A7-A448-EFA6B590AD33" && this.Criteria is EnumCriteria<HitUserAction> hitUserAction && hitUserAction.ItemsList != null)
            {
                // Same conversion scheme as hit types, using the user-action converter.
                var enums = hitUserAction.ItemsList;

                var hitActions = new List<Lantedor.LicensePlateManagement.Contracts.Enumerations.HitUserAction>();
                foreach (var item in enums)
                {
                    var type = AutoVuReport.HitUserActionConvert((HitUserAction)item);
                    if (type.HasValue)
                    {
                        hitActions.Add(type.Value);
                    }
                }

                // As with hit types, when no action converts there is no filter and the method
                // returns null.
                if (hitActions.Any())
                {
                    filters.Add(new HitReportQueryFilter
                    {
                        Name = ReportQueryFilters.HitFilter.Action,
                        ExpressionType = this.ExpressionType,
                        Id = this.Id,
                        OperatorType = this.OperatorType,
                        Value = new Collection<Lantedor.LicensePlateManagement.Contracts.Enumerations.HitUserAction>(hitActions),
                    });
                }
            }
            else if (this.Name == "3D136789-4378-4ED8-9C09-3A4C6FBCF5BC" && this.Criteria is GenericListFilterCriteria<string> watchListNames && watchListNames.ItemsList != null)
            {
                var list = watchListNames.ItemsList;

                // The Collection constructor wraps the given IList without copying it, so later
                // changes to ItemsList show in the filter value.
                filters.Add(new HitReportQueryFilter
                {
                    Name = ReportQueryFilters.HitFilter.ListName,
                    ExpressionType = this.ExpressionType,
                    Id = this.Id,
                    OperatorType = this.OperatorType,
                    Value = new Collection<string>((IList<string>)list),
                });
            }
            else if (this.Name == "DAA77FCB-324B-48E1-99FF-1DF718F69B4A" && this.Criteria is AcceptReasonCriteria acceptReasons)
            {
                // The accept reasons are passed as stored; an empty collection is still a non-null
                // value, so it does not trigger the null return below.
                filters.Add(new HitReportQueryFilter
                {
                    Name = ReportQueryFilters.HitFilter.AcceptReasons,
                    ExpressionType = this.ExpressionType,
                    Id = this.Id,
                    OperatorType = this.OperatorType,
                    Value = acceptReasons.AcceptReasons,
                });
            }
            else if (this.Name == "FBB2AA5F-4B10-45DA-A3AC-EDE6AD5EF1EA" && this.Criteria is BooleanCriteria isProcessed)
            {
                filters.Add(new HitReportQueryFilter
                {
                    Name = ReportQueryFilters.HitFilter.Processed,
                    ExpressionType = this.ExpressionType,
                    Id = this.Id,
                    OperatorType = this.OperatorType,
                    Value = isProcessed.Value,
                });
            }
            else if (this.Criteria is StringCriteria stringCriteria)
            {
                // Fallback for any other field name: the value is sent as an extra-field entry
                // keyed by this node's Name, one dictionary per filter.
                filters.Add(new ReadReportQueryFilter
                {
                    Name = ReportQueryFilters.ReadFilter.ExtraFields,
                    ExpressionType = this.ExpressionType,
                    Id = this.Id,
                    OperatorType = this.OperatorType,
                    Value = new Dictionary<string, string> { { Name, stringCriteria.Value } },
                });
            }
            else if (this.Criteria is VehicleMakerCriteria vehicleMaker)
            {
                // Vehicle makers, types and colors reuse the same extra-field shape, each sending
                // its own string property under the node's Name.
                filters.Add(new ReadReportQueryFilter
                {
                    Name = ReportQueryFilters.ReadFilter.ExtraFields,
                    ExpressionType = this.ExpressionType,
                    Id = this.Id,
                    OperatorType = this.OperatorType,
                    Value = new Dictionary<string, string> { { Name, vehicleMaker.Makers } },
                });
            }
            else if (this.Criteria is VehicleTypeCriteria vehicleType)
            {
                filters.Add(new ReadReportQueryFilter
                {
                    Name = ReportQueryFilters.ReadFilter.ExtraFields,
                    ExpressionType = this.ExpressionType,
                    Id = this.Id,
                    OperatorType = this.OperatorType,
                    Value = new Dictionary<string, string> { { Name, vehicleType.Types } },
                });
            }
            else if (this.Criteria is VehicleColorCriteria vehicleColor)
            {
                filters.Add(new ReadReportQueryFilter
                {
                    Name = ReportQueryFilters.ReadFilter.ExtraFields,
                    ExpressionType = this.ExpressionType,
                    Id = this.Id,
                    OperatorType = this.OperatorType,
                    Value = new Dictionary<string, string> { { Name, vehicleColor.Colors } },
                });
            }

            // A null result means nothing usable was produced: either no branch matched, or the
            // filter that was added has a null Value.
            if (!filters.Any() || filters.Any(x => x.Value == null))
            {
                return null;
            }

            // When a list is returned here it holds exactly one filter, since at most one branch
            // adds an entry.
            return filters;
        }

        /// <summary>
        /// Gets the description of <see cref="OperatorType"/>.
        /// </summary>
        public string GetEnhancedSearchOperatorType()
        {
            string result;
            // Maps the operator to a localized string by resource id; a missing resource gives the
            // empty string, and any operator without its own case uses the default resource id.
            switch (this.OperatorType)
            {
                case FieldRangeType.Equals:
                    result = TLanguage.GetString(17242) ?? string.Empty;
                    break;

                case FieldRangeType.Different:
                    result = TLanguage.GetString(17243) ?? string.Empty;
                    break;

                case FieldRangeType.StartWith:
                    result = TLanguage.GetString(17247) ?? string.Empty;
                    break;

                case FieldRangeType.Before:
                    result = TLanguage.GetString(17249) ?? string.Empty;
                    break;

                case FieldRangeType.Since:
                    result = TLanguage.GetString(17248) ?? string.Empty;
                    break;

                case FieldRangeType.Between:
                    result = TLanguage.GetString(17250) ?? string.Empty;
                    break;

                case FieldRangeType.Contains:
                    result = TLanguage.GetString(7276) ?? string.Empty;
                    break;

                case FieldRangeType.LessThan:
                    result = TLanguage.GetString(17244) ?? string.Empty;
                    break;

                case FieldRangeType.GreaterThan:
                    result = TLanguage.GetString(17245) ?? string.Empty;
                    break;

                case FieldRangeType.LessThanOrEqual:
                    result = TLanguage.GetString(17246) ?? string.Empty;
                    break;

                default:
                    result = TLanguage.GetString(105) ?? string.Empty;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets <see cref="Criteria"/> in string format
        /// </summary>
        public string GetFilterCriteriaValue()
        {
            // The first type test that matches decides the text; a criteria of any other type, or
            // no criteria, returns the empty string.
            var result = string.Empty;

            if (this.Criteria is VehicleMakerCriteria makerCriteria)
            {
                result = makerCriteria.Makers;
            }
            else if (this.Criteria is VehicleTypeCriteria typesCriteria)
            {
                result = typesCriteria.Types;
            }
            else if (this.Criteria is StringCriteria stringCriteria)
            {
                // For the same name constant that ConvertToReportQueryFilters turns into a
                // location filter, the text comes from FilterValue read through the Dispatcher;
                // FilterValue must then be a SingleRegionFieldFilter, and result is set only if
                // SafeInvoke runs the delegate before it returns.
                if (this.Name == "511BD5BC-AD14-43EE-BD1B-EA9A50FD3FE9")
                {
                    this.Dispatcher.SafeInvoke(() => result = ((SingleRegionFieldFilter)FilterValue!).SavedRegionName);
                }
                else
                {
                    result = stringCriteria.Value;
                }
            }
            else if (this.Criteria is VehicleColorCriteria colorCriteria)
            {
                result = colorCriteria.Colors;
            }
            else if (this.Criteria is DateTimeCriteria)
            {
                // Date-time text is the FilterValue summary in parentheses, read through the
                // Dispatcher in the same way.
                this.Dispatcher.SafeInvoke(() => result = $"({FilterValue!.Summary})");
            }
            else if (this.Criteria is BooleanCriteria booleanCriteria)
            {
                result = booleanCriteria.Value.ToString();
            }
            else if (this.Criteria is PlateCriteria plateCriteria)
            {
                // Plates are split and trimmed as in ConvertToReportQueryFilters.
                var plates = PlateValidator.SplitPlateListOnValidSeparators(plateCriteria.GetApproximateStringPlate()).Select(p => p.Trim());
                if (plates != null && plates.Any())
                {
                    // Parts are joined with a comma and no space, e.g. trimmed parts AB1 and CD2
                    // give (AB1,CD2); if no parts remain the result stays empty.
                    result = $"({string.Join(",", plates)})";
                }
            }
            else if (this.Criteria is EnumCriteria<HitType> hitType)
            {
                if (this.Criteria is not null && hitType.ItemsList.Count > 0)
                {
                    // Builds a parenthesized list of the converted values; the separator is chosen
                    // by comparing the count converted so far with the size of the whole list, so
                    // two items that both convert give (A, B). An empty list leaves the result
                    // empty rather than ().
                    var count = 0;
                    result = "(";
                    foreach (var item in hitType.ItemsList)
                    {
                        var convertedItem = AutoVuReport.HitTypeConverter((HitType)item);
                        if (convertedItem != null)
                        {
                            count++;
                            result += $"{convertedItem}{(count < hitType.ItemsList.Count ? ", " : string.Empty)}";
                        }
                    }

                    result += ")";
                }
            }
            else if (this.Criteria is EnumCriteria<HitUserAction> hitAction)
            {
                if (this.Criteria is not null && hitAction.ItemsList.Count > 0)
                {
                    // Same formatting as the hit-type branch, applied to hit user actions and
                    // their converter.
                    var count = 0;
                    result = "(";
                    foreach (var item in hitAction.ItemsList)
                    {
                        var convertedItem = AutoVuReport.HitUserActionConvert((HitUserAction)item);
                        if (convertedItem != null)
                        {
                            count++;
                            result += $"{convertedItem}{(count < hitAction.ItemsList.Count ? ", " : string.Empty)}";
                        }
                    }

                    result += ")";
                }
            }
            else if (this.Criteria is GenericListFilterCriteria<string> nameCriteria)
            {
                if (this.Criteria is not null && nameCriteria.ItemsList.Count > 0)
                {
                    // Names need no conversion, so every item is written; items X and Y give (X,
                    // Y).
                    var count = 0;
                    result = "(";
                    foreach (var item in nameCriteria.ItemsList)
                    {
                        count++;
                        result += $"{item}{(count < nameCriteria.ItemsList.Count ? ", " : string.Empty)}";
                    }

                    result += ")";
                }
            }
            else if (this.Criteria is AcceptReasonCriteria acceptCriteria)
            {
                if (this.Criteria is not null && acceptCriteria.AcceptReasons.Count > 0)
                {
                    // Shows the reason names from the criteria rather than the stored values,
                    // joined with a comma and a space.
                    result = $"({string.Join(", ", acceptCriteria.GetReasonNames())})";
                }
            }
            else if (this.Criteria is LocationCriteria)
            {
                // Location text is the FilterValue summary as is, without parentheses, read
                // through the Dispatcher.
                this.Dispatcher.SafeInvoke(() => result = FilterValue!.Summary);
            }

            return result;
        }

        /// <summary>
        /// Gets the summary of this criteria.
        /// </summary>
        /// <param name="proxy"></param>
        /// <returns></returns>
        public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
        {
            // Each segment is the uppercased localized expression type, the display name found in
            // AvailableFilterNames by Name, the operator text and the value text, separated by
            // spaces; Name must be a key of that dictionary, or the indexer throws.
            var summary = $"{TLanguage.GetString(this.ExpressionType.GetEnumerationAttribute().ResourceId!).ToUpper()} {EnhancedSearchFilter.AvailableFilterNames[this.Name!]} {this.GetEnhancedSearchOperatorType()} {this.GetFilterCriteriaValue()}";
            // Only direct children are appended, each in the same segment format; entries stored
            // in a child's own Children are not included.
            foreach (var child in this.Children!)
            {
                summary += $" {TLanguage.GetString(child.ExpressionType.GetEnumerationAttribute().ResourceId!).ToUpper()} {EnhancedSearchFilter.AvailableFilterNames[child.Name!]} {child.GetEnhancedSearchOperatorType()} {child.GetFilterCriteriaValue()}";
            }

            // The whole node and its children end up in one flat string with no grouping marks
            // between segments.
            return new CriteriaSummary(summary);
        }

        /// <inheritdoc />
        public override void InitializeFromFields(IDatastoreProxy proxy, string fieldName, object value, FieldsCollection fields)
        {
            // The base class initializes first, then the same field data is forwarded to the inner
            // criteria, which the getter may first rebuild from JSON; with no criteria only the
            // base runs.
            base.InitializeFromFields(proxy, fieldName, value, fields);
            this.Criteria?.InitializeFromFields(proxy, fieldName, value, fields);
        }
    }
}
