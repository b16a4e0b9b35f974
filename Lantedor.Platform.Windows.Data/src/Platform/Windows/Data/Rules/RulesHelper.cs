/*
 * Builds the lists of filter field descriptors that a rule trigger can be filtered on, and
 * converts between three operator vocabularies. A trigger item is first unwrapped from any history
 * wrapper, then sent down the event path or the data-source path. The event path builds an
 * instance of the event and reflects over its attributed properties, then appends region, metadata
 * and related-entity descriptors. The data-source path turns correlation search parameters into
 * descriptors, keeps one per field name and sorts them by display name. The only shared state is
 * the static list of generic search terms, which the code only reads; the action-plan owner helper
 * reads automation configuration on its own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Reflection;

using Lantedor.Automation.Grammar;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Audit;
using Lantedor.Platform.Interfaces.Correlation;
using Lantedor.Platform.Interfaces.Rules;
using Lantedor.Security;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Enumerations.Correlation;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Common.Interfaces.Correlation;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.XmlBusinessObjects;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;
using Lantedor.Synergis.Routables.Attributes;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Data.Rules
{
    /// <summary>
    /// A class providing helper methods related to rules.
    /// </summary>
    public static class RulesHelper
    {
        #region SourceFieldName
        /// <summary>
        /// The field name used to build the source field descriptor (value is "Source").
        /// </summary>
        internal const string SourceFieldName = "Source";
        #endregion SourceFieldName

        #region ExtractFilters

        #region IW versions

        /// <summary>
        /// Provides a collection of filters associated to the provided triggered item.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="triggerItem">The trigger item.</param>
        /// <returns>
        /// A collection of filters
        /// </returns>
        public static IList<IFieldDescriptor> ExtractFilters(IWorkspace workspace, ITriggerItem triggerItem)
        {
            // A history item is replaced by the item it wraps before classification; the check
            // runs only once, so a wrapper inside a wrapper is not unwrapped further.
            IHistoryTriggerItem historyTriggerItem = triggerItem as IHistoryTriggerItem;
            if (historyTriggerItem != null)
            {
                triggerItem = historyTriggerItem.Item;
            }

            // Event items are tested before data-source items, so an item implementing both
            // interfaces always takes the event path.
            IEventTriggerItem item = (triggerItem as IEventTriggerItem);
            if (item != null)
            {
                return ExtractFilters(workspace, item);
            }

            IDataSourceTriggerItem dataSourceTriggerItem = (triggerItem as IDataSourceTriggerItem);
            if (dataSourceTriggerItem != null)
            {
                return ExtractFilters(workspace, dataSourceTriggerItem.Registration);
            }

            // A null trigger (both casts yield null) or any other kind of item gives a new empty
            // list rather than null, so callers can enumerate the result directly.
            return new List<IFieldDescriptor>();
        }

        /// <summary>
        /// Provides a collection of filters associated to the provided event trigger item.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="triggerItem">The trigger item.</param>
        /// <returns>A collection of filters</returns>
        public static IList<IFieldDescriptor> ExtractFilters(IWorkspace workspace, IEventTriggerItem triggerItem)
        {
            if (triggerItem?.Event == null)
            {
                return new List<IFieldDescriptor>();
            }

            return ExtractFilters(workspace, triggerItem.Event);
        }

        /// <summary>
        /// Provides a collection of filters associated to the provided data source registration.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="registration">The data source registration.</param>
        /// <returns>A collection of filters</returns>
        public static IList<IFieldDescriptor> ExtractFilters(this IWorkspace workspace, IDataSourceRegistration registration)
        {
            if (registration == null)
            {
                return new List<IFieldDescriptor>();
            }

            // Data-source filters leave out the generic radius and time-window terms and keep
            // every supported parameter whatever the report columns hold; the sorted sequence from
            // RetrieveFields is materialised here into a list.
            return RetrieveFields(registration, appendGenericTerms: false, prefixFieldNames: true, onlyMatchingSearchFields: false).ToList();
        }

        /// <summary>
        /// Provides a collection of event filters associated to the provided event.
        /// </summary>
        /// <param name="workspace"><see cref="IWorkspace" />.</param>
        /// <param name="eventTypeData"><see cref="EventTypeData"/></param>
        /// <returns>A collection of event filters.</returns>
        public static IList<IFieldDescriptor> ExtractFilters(this IWorkspace workspace, EventTypeData eventTypeData)
        {
            // Descriptors are appended in a fixed order: source, then attribute-based filters
            // property by property, then region, metadata and finally related entities.
            var filterDescriptors = new List<IFieldDescriptor>();

            // The event is built only so its runtime type, IsGeographic and Type can be inspected;
            // when the build returns null, the method returns an empty list, without even a source
            // descriptor.
            Event instantiated = EventBuilder.Build(eventTypeData, isMention: false);
            if (instantiated != null)
            {
                // Add source entity field.
                var sourceFieldDescriptor = SourceFieldDescriptor.Build(workspace.Proxy, eventTypeData);
                // The source descriptor may be null; the related-entity lookup further down then
                // receives a default value instead of a source entity type.
                if (sourceFieldDescriptor != null)
                {
                    filterDescriptors.Add(sourceFieldDescriptor);
                }

                // Add descriptors for all event properties that have the EventFilterAttribute applied.
                // The constructor of EventFilterAttribute enforces the property to be of the type that matches
                // the filter's DataType.
                Type eventType = instantiated.GetType();
                // GetProperties with no binding flags returns only public properties, so an
                // attributed non-public property never becomes a filter.
                PropertyInfo[] properties = eventType.GetProperties();

                foreach (PropertyInfo propertyInfo in properties)
                {
                    // A property may carry several filter attributes, and each one that survives
                    // the feature check yields its own descriptor; inherit true also picks up
                    // attributes declared on overridden base properties.
                    IEnumerable<EventFilterAttribute> eventFilterAttributes = propertyInfo.GetCustomAttributes<EventFilterAttribute>(inherit: true);

                    if (eventFilterAttributes != null)
                    {
                        foreach (EventFilterAttribute attribute in eventFilterAttributes)
                        {
                            // If the filter depends on some feature availability, check if it should be displayed.
                            if (attribute.Features?.Any() == true)
                            {
                                // All required features are passed in a single call; when it
                                // reports false, only this attribute is skipped, and other
                                // attributes on the same property are still processed.
                                bool areFilterFeaturesAvailable = FeatureAvailabilityManager.Instance.IsAvailable(attribute.Features.ToArray());
                                if (!areFilterFeaturesAvailable)
                                {
                                    continue; // Some feature is not available, do not display this filter.
                                }
                            }

                            var displayName = TLanguage.GetString(attribute.ResourceId);
                            FieldDescriptor fd;

                            // Subtypes are checked first, so an attribute that has both subtypes
                            // and several entity types keeps only EntityTypes[0] with those
                            // subtypes; this branch needs at least one entity type, because
                            // indexing an empty or null EntityTypes throws.
                            if (attribute.SubTypes != null && attribute.SubTypes.Any())
                            {
                                var smallImage = attribute.Icon; // Image will be computed from Subtypes. EntityTypes must be the same.
                                var entities = new Dictionary<EntityType, List<byte>> { { attribute.EntityTypes[0], attribute.SubTypes } };
                                fd = new EntityFieldDescriptor(attribute.FieldName, smallImage, displayName, new EntityTypeCollectionData(entities));
                            }
                            else if (attribute.EntityTypes?.Any() == true)
                            {
                                // The entity types are copied into a list so that they can be
                                // counted and indexed for the single-type icon fallback below.
                                var entities = attribute.EntityTypes.ToList();
                                var smallImage = attribute.Icon;

                                // If no image is defined and this filter is only available for one entity type,
                                // the field descriptor will use the entity type small image by default.
                                if (attribute.Icon == SmallImage.None && entities.Count == 1)
                                {
                                    smallImage = entities[0].GetSmallImage();
                                }

                                fd = new EntityFieldDescriptor(attribute.FieldName, smallImage, displayName, new EntityTypeCollectionData(entities));
                            }
                            else
                            {
                                // The default operator stays null unless the attribute supplies
                                // one that converts to OperatorType, in which case the plain
                                // descriptor is built with it.
                                OperatorType? defaultOp = null;
                                if (attribute.TryGetDefaultOperator<OperatorType>(out OperatorType result))
                                {
                                    defaultOp = result;
                                }

                                fd = new FieldDescriptor(attribute.FieldName, attribute.Type, attribute.Icon, displayName, defaultOp);
                            }

                            // Unlike RetrieveFields, there is no de-duplication by field name
                            // here, so two attributes with the same FieldName produce two
                            // descriptors.
                            filterDescriptors.Add(fd);
                        }
                    }
                }

                // Special handling for events referring to entity type "Region" not considered as EventType.
                if (instantiated.IsGeographic && FeatureAvailabilityManager.Instance.IsAvailable("229C5C06-F247-4E69-8CDD-472B2C9CD928"))
                {
                    // The region filter is appended only for geographic events and only while the
                    // feature with that fixed identifier is available; it follows all
                    // attribute-based filters.
                    filterDescriptors.Add(new RegionFieldDescriptor());
                }

                // Add descriptors for metadata fields, if any.
                var metadataFields = ExtractMetadataFields(workspace, instantiated);
                // ExtractMetadataFields already returns an empty list when there is no reporting
                // service, so this check covers a service that itself returns null.
                if (metadataFields != null)
                {
                    filterDescriptors.AddRange(metadataFields);
                }

                /// Add Related entities.
                var relatedEntityTypes = instantiated.Type.GetEventConditionnalEntityTypes(sourceFieldDescriptor != null ? sourceFieldDescriptor.EntityTypes.FirstOrDefault() : default);
                // Conditional entity types come from the event type together with the first entity
                // type of the source descriptor, or a default value when there is none; the filter
                // is added only when at least one type is returned.
                if (relatedEntityTypes.Any())
                {
                    // The field name is taken with nameof from a property of one event class, so
                    // it is the same literal for every event type; the icon value is 0.
                    var entityFieldDescriptor = new EntityFieldDescriptor(nameof(VehicleCheckInEvent.RelatedEntities), 0, TLanguage.GetString(18802)/*Related entities*/, relatedEntityTypes);
                    filterDescriptors.Add(entityFieldDescriptor);
                }
            }

            // The list may be empty, for instance when the event could not be built.
            return filterDescriptors;
        }

        /// <summary>
        /// Extracts the list of comparison depending on the extended search parameter type.
        /// </summary>
        /// <param name="type">The type of search parameter.</param>
        /// <returns>The list of comparisons.</returns>
        public static Collection<ParameterComparison> ExtractComparisons(ExtendedSearchParameterType type)
        {
            // The comparisons per parameter type differ from ExtractOperators: integer types here
            // also list Contains and NotContains, String lists no Like or null checks, and RadiusM
            // uses Contains and NotContains where the operators use In and NotIn.
            switch (type)
            {
                case ExtendedSearchParameterType.Boolean:
                    return new Collection<ParameterComparison> { ParameterComparison.Equal };
                case ExtendedSearchParameterType.Byte:
                case ExtendedSearchParameterType.Short:
                case ExtendedSearchParameterType.Integer:
                case ExtendedSearchParameterType.Long:
                    return new Collection<ParameterComparison>
                    {
                        ParameterComparison.Equal,
                        ParameterComparison.NotEqual,
                        ParameterComparison.GreaterThan,
                        ParameterComparison.GreaterThanOrEq,
                        ParameterComparison.LessThan,
                        ParameterComparison.LessThanOrEq,
                        ParameterComparison.Contains,
                        ParameterComparison.NotContains,
                    };
                case ExtendedSearchParameterType.String:
                case ExtendedSearchParameterType.EntityCollection:
                    return new Collection<ParameterComparison>
                    {
                        ParameterComparison.Equal,
                        ParameterComparison.NotEqual,
                        ParameterComparison.Contains,
                        ParameterComparison.NotContains
                    };
                case ExtendedSearchParameterType.RadiusM:
                    return new Collection<ParameterComparison>
                    {
                        ParameterComparison.Contains,
                        ParameterComparison.NotContains
                    };

                case ExtendedSearchParameterType.Category:
                default:
                    // Category and any value not listed above share this single-Equal fallback.
                    return new Collection<ParameterComparison> { ParameterComparison.Equal };
            }
        }

        /// <summary>
        /// Extracts the list of operator depending on the extended search parameter type.
        /// </summary>
        /// <param name="type">The type of search parameter.</param>
        /// <returns>The list of operators.</returns>
        public static List<OperatorType> ExtractOperators(ExtendedSearchParameterType type)
        {
            // A new list is built on each call, so a caller may change the returned list without
            // affecting later calls.
            switch (type)
            {
                case ExtendedSearchParameterType.Boolean:
                    return new List<OperatorType>
                    {
                        OperatorType.Equal,
                    };
                case ExtendedSearchParameterType.Byte:
                case ExtendedSearchParameterType.Short:
                case ExtendedSearchParameterType.Integer:
                case ExtendedSearchParameterType.Long:
                    return new List<OperatorType>
                    {
                        OperatorType.Equal,
                        OperatorType.NotEqual,
                        OperatorType.GreaterThan,
                        OperatorType.GreaterThanOrEqual,
                        OperatorType.LessThan,
                        OperatorType.LessThanOrEqual,
                    };
                // String is the only type that offers pattern matching and null tests; each of
                // these operators has a grammar counterpart in ToGrammarOperator.
                case ExtendedSearchParameterType.String:
                    return new List<OperatorType>
                    {
                        OperatorType.Equal,
                        OperatorType.NotEqual,
                        OperatorType.Like,
                        OperatorType.BeginsWith,
                        OperatorType.EndsWith,
                        OperatorType.Contains,
                        OperatorType.NotContains,
                        OperatorType.IsNull,
                        OperatorType.IsNotNull
                    };
                case ExtendedSearchParameterType.RadiusM:
                    return new List<OperatorType>
                    {
                        OperatorType.In,
                        OperatorType.NotIn
                    };
                case ExtendedSearchParameterType.EntityCollection:
                    return new List<OperatorType>
                    {
                        OperatorType.Contains,
                        OperatorType.NotContains
                    };
                // Category and any type not listed fall back to Equal alone.
                default:
                    return new List<OperatorType> { OperatorType.Equal };
            }
        }

        /// <summary>
        /// Gets the <see cref="Operator"/> literal name.
        /// </summary>
        /// <param name="operatorType">Type of <see cref="OperatorType"/>.</param>
        /// <returns>Operator literal name without apostrophes.</returns>
        public static string GetLiteralName(OperatorType operatorType)
        {
            // The operator is mapped twice, first to the grammar operator and then to its literal;
            // UnDefined or any other unmapped OperatorType becomes Equal in the first step, so it
            // returns Equal's literal and not null.
            var grammarOperator = ToGrammarOperator(operatorType);
            // A null literal passes through as null; Trim removes quote characters only at the two
            // ends, so a literal such as 'abc' becomes abc while inner quotes are kept.
            var operatorLiteral = OperatorMapper.GetLiteral(grammarOperator);

            // Removes apostrophes if any.
            return operatorLiteral?.Trim('\'');
        }
        #endregion

        #region Helpers methods
        /// <summary>
        /// Retrieves the fields from a data source registration.
        /// </summary>
        /// <param name="registration">The registration.</param>
        /// <param name="appendGenericTerms">if set to <c>true</c> [append generic terms].</param>
        /// <param name="prefixFieldNames">if set to <c>true</c> [prefix field names].</param>
        /// <param name="onlyMatchingSearchFields">if set to <c>true</c> only returns correlation search parameters identified in the report columns.</param>
        /// <returns>An Ienumerable of interface FieldDescriptors</returns>
        public static IEnumerable<IFieldDescriptor> RetrieveFields(IDataSourceRegistration registration, bool appendGenericTerms = true, bool prefixFieldNames = true, bool onlyMatchingSearchFields = false)
        {
            // addedFields holds the names already taken, so the first term with a given field name
            // wins and later ones are dropped.
            var fDescriptors = new List<IFieldDescriptor>();
            var addedFields = new HashSet<string>();
            // registration and its ReportColumns are read without null checks and must be
            // non-null; this column set is consulted only when onlyMatchingSearchFields is true.
            var reportColumns = registration.ReportColumns.Select(rc => rc.FieldName).ToHashSet();

            var terms = new List<CorrelationSupportedSearchParameter>();

            // Because generic terms go into the list before the registration's own parameters, a
            // registration parameter that shares a generic term's field name is dropped whenever
            // generic terms are appended.
            if (appendGenericTerms)
            {
                // The generic term names, plus Region for spatial registrations, are added to the
                // column set so that they pass the onlyMatchingSearchFields filter even when no
                // report column lists them.
                terms.AddRange(ConstantSupportedTerms);
                if (registration.SupportsSpatialSearch)
                    reportColumns.Add("Region");
                ConstantSupportedTerms.ForEach(cst => reportColumns.Add(cst.FieldName));
            }

            // A null parameter collection leaves only the generic terms, or nothing at all, in
            // which case an empty sequence is returned.
            var supportedParameters = registration.SupportedSearchParameters;

            if (supportedParameters != null)
            {
                terms.AddRange(supportedParameters);
            }

            // Example: no generic terms, onlyMatchingSearchFields true, report columns {A} and
            // parameters [A, B, A]: A is added, B is skipped as absent from the columns, and the
            // second A is skipped as a duplicate, so one descriptor results.
            foreach (var term in terms)
            {
                string fieldName = term.FieldName;

                // Search fields are unique.
                if (addedFields.Contains(fieldName))
                {
                    continue; // Field was already added.
                }

                // Only add search fields identifed in the report columns.
                if (onlyMatchingSearchFields && !reportColumns.Contains(fieldName))
                {
                    // A name skipped here is not recorded in addedFields, which has no effect,
                    // because any later term with the same name fails the same test.
                    continue; // Skipped.
                }

                // The name is recorded before the descriptor is built, so every later term with
                // this name is ignored.
                addedFields.Add(fieldName);

                FieldDescriptor fieldDescriptor;

                // The descriptor class follows the value type: entity collections and categories
                // get their own classes, and every other type, including numeric, string and
                // radius, gets a plain FieldDescriptor; prefixFieldNames is passed on unchanged.
                switch (term.ValueType)
                {
                    case ExtendedSearchParameterType.EntityCollection:
                        fieldDescriptor = new EntityFieldDescriptor(term, prefixFieldNames);
                        break;

                    case ExtendedSearchParameterType.Category:
                        fieldDescriptor = new CategoryFieldDescriptor(term, prefixFieldNames);
                        break;

                    default:
                        fieldDescriptor = new FieldDescriptor(term, prefixFieldNames);
                        break;
                }

                fDescriptors.Add(fieldDescriptor);
            }

            // OrderBy is deferred and stable, so terms with equal display names keep their
            // original order, and the sort runs again each time the sequence is enumerated.
            return fDescriptors.OrderBy(i => i.DisplayName);
        }

        /// <summary>
        /// Converts to grammar operator.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Operator.</returns>
        public static Operator ToGrammarOperator(this OperatorType value)
        {
            // Each listed value maps to exactly one grammar operator; UnDefined and any other
            // value fall back to Equal.
            switch (value)
            {
                case OperatorType.Equal:
                    return Operator.Equal;
                case OperatorType.NotEqual:
                    return Operator.NotEqual;
                case OperatorType.LessThan:
                    return Operator.Less;
                case OperatorType.LessThanOrEqual:
                    return Operator.LessOrEqual;
                case OperatorType.GreaterThan:
                    return Operator.Greater;
                case OperatorType.GreaterThanOrEqual:
                    return Operator.GreaterOrEqual;
                case OperatorType.BeginsWith:
                    return Operator.BeginWith;
                case OperatorType.EndsWith:
                    return Operator.EndWith;
                case OperatorType.Like:
                    return Operator.Like;
                case OperatorType.Contains:
                    return Operator.Contains;
                case OperatorType.NotContains:
                    return Operator.NotContains;
                case OperatorType.In:
                    return Operator.In;
                case OperatorType.NotIn:
                    return Operator.NotIn;
                case OperatorType.IsNull:
                    return Operator.Null;
                case OperatorType.IsNotNull:
                    return Operator.NotNull;
                default:
                    return Operator.Equal;
            }
        }

        /// <summary>
        /// Converts to operator type.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns><see cref="OperatorType"/>.</returns>
        public static OperatorType ToOperatorType(this Operator value)
        {
            // This mapping is many-to-one: ContainsAsCategory and ContainsAsStrings both become
            // Contains, so a round trip turns ContainsAsStrings into OperatorType.Contains and
            // then into Operator.Contains, losing the variant; unlisted operators become Equal.
            switch (value)
            {
                case Operator.Equal:
                    return OperatorType.Equal;
                case Operator.NotEqual:
                    return OperatorType.NotEqual;
                case Operator.Less:
                    return OperatorType.LessThan;
                case Operator.LessOrEqual:
                    return OperatorType.LessThanOrEqual;
                case Operator.Greater:
                    return OperatorType.GreaterThan;
                case Operator.GreaterOrEqual:
                    return OperatorType.GreaterThanOrEqual;
                case Operator.BeginWith:
                    return OperatorType.BeginsWith;
                case Operator.EndWith:
                    return OperatorType.EndsWith;
                case Operator.Like:
                    return OperatorType.Like;
                case Operator.Contains:
                case Operator.ContainsAsCategory:
                case Operator.ContainsAsStrings:
                    return OperatorType.Contains;
                case Operator.NotContains:
                case Operator.NotContainsAsCategory:
                    return OperatorType.NotContains;
                case Operator.In:
                    return OperatorType.In;
                case Operator.NotIn:
                    return OperatorType.NotIn;
                case Operator.Null:
                    return OperatorType.IsNull;
                case Operator.NotNull:
                    return OperatorType.IsNotNull;
                default:
                    return OperatorType.Equal;
            }
        }

        /// <summary>
        /// Converts to operator type.
        /// </summary>
        /// <param name="value">The <see cref="ParameterComparison"/>.</param>
        /// <returns><see cref="OperatorType"/>.</returns>
        public static OperatorType ToOperatorType(this ParameterComparison value)
        {
            // Unlike the grammar mappings, an unlisted comparison yields UnDefined here; passing
            // that result to ToGrammarOperator then gives Equal.
            switch (value)
            {
                case ParameterComparison.Equal:
                    return OperatorType.Equal;
                case ParameterComparison.NotEqual:
                    return OperatorType.NotEqual;
                case ParameterComparison.LessThan:
                    return OperatorType.LessThan;
                case ParameterComparison.LessThanOrEq:
                    return OperatorType.LessThanOrEqual;
                case ParameterComparison.GreaterThan:
                    return OperatorType.GreaterThan;
                case ParameterComparison.GreaterThanOrEq:
                    return OperatorType.GreaterThanOrEqual;
                case ParameterComparison.Contains:
                    return OperatorType.Contains;
                case ParameterComparison.NotContains:
                    return OperatorType.NotContains;
                case ParameterComparison.Like:
                    return OperatorType.Like;
                default:
                    return OperatorType.UnDefined;
            }
        }

        /// <summary>
        /// Applies the default owner to action plan.
        /// </summary>
        /// <param name="proxy"> The proxy.</param>
        /// <param name="actionPlan">The action plan.</param>
        /// <returns> Whether or not the default was successfully set</returns>
        public static bool TrySetActionPlanDefaultOwner(IDatastoreProxy proxy, IBOActionPlan actionPlan)
        {
            // The result stays false unless a role is found and an owner is added.
            bool retVal = false;
            Guid actionPlanDefaultRoleGuid = Guid.Empty;

            // Any exception while reading or deserialising the automation configuration is
            // swallowed, leaving the role id at Guid.Empty, and the lookup below still runs with
            // it.
            try
            {
                var cfgData = proxy.EntityManager.SystemConfiguration.GetSystemConfigElement(SystemConfigurationType.Automation, Guids.SystemConfiguration);
                var xmlAutomation = XmlAutomation.Deserialize(cfgData);
                // A null deserialisation result also leaves the role id at Guid.Empty.
                actionPlanDefaultRoleGuid = xmlAutomation?.DefaultRoleId ?? Guid.Empty;
            }
            catch
            {
            }

            // The owner entry uses the role's guid, the software external-system type and the
            // role's master application.
            var role = proxy.EntityManager.GetEntity<IBORole>(actionPlanDefaultRoleGuid);
            if (role != null)
            {
                // AddOwner is called on the action plan passed in, so the caller's object is
                // changed directly.
                actionPlan.AddOwner(new EntityOwnershipInfo(role.EntityGuid, ExternalSystemType.Software, role.Owners.MasterApplication));
                retVal = true;
            }

            // True means a role was resolved and AddOwner returned without throwing.
            return retVal;
        }

        /// <summary>
        /// Asks the workspace's AutoVu reporting service for the metadata fields of the event's
        /// type; when no service is registered, an empty list is returned and the event is not
        /// read. Whatever the service returns, including null, is passed straight back to the
        /// caller.
        /// </summary>
        private static IList<IFieldDescriptor> ExtractMetadataFields(IWorkspace workspace, Event @event)
        {
            IList<IFieldDescriptor> mtdFieldDescriptors = new List<IFieldDescriptor>();

            // workspace and its Services are read without checks and must be non-null.
            var autovuReportingService = workspace.Services.Get<IAutoVuReportingService>();
            if (autovuReportingService != null)
            {
                mtdFieldDescriptors = autovuReportingService.RetrieveMetadataFields(@event.Type);
            }

            return mtdFieldDescriptors;
        }

        #endregion
        #endregion ExtractFilters

        #region Members
        /// <summary>
        /// Built once when the type is initialised, this list of the two generic terms is shared by
        /// every RetrieveFields call, both to append the terms and to add their names to the column
        /// set; changing its contents would affect all later calls.
        /// </summary>
        private static readonly IList<CorrelationSupportedSearchParameter> ConstantSupportedTerms = new List<CorrelationSupportedSearchParameter>
            {
                CorrelationSupportedSearchParameter.BuildRadius(true),
                CorrelationSupportedSearchParameter.BuildTimeWindow(true),
            };
        #endregion
    }
}
