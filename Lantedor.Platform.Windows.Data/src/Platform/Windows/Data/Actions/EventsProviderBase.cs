/*
 * Supplies the event browser with the entity types and event types that a domain-specific provider
 * supports, filtered by the logged-on user's rights and by feature availability. Initialize must
 * run first, because it stores the workspace and proxy that the other methods read. Derived
 * classes provide the image, the name and the set of entity types in their domain, and can narrow
 * the results further through IsEventPartOfTheDomain. GetEventTypes holds the main filtering, and
 * ContainsEventType and GetEventTypeItems both build on its result.
 */
using Lantedor.Epsilon.Common;
using Lantedor.Epsilon.Common.Interfaces;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.DataSet.Event2ActionQuery;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.Enums;
using Lantedor.Synergis.Windows.Data.Events;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Platform.Windows.Data.Actions
{
    public abstract class EventsProviderBase : IEventBrowserDataProvider
    {
        #region properties
        public abstract SmallImage Image { get; }

        public abstract string Name { get; }
        protected abstract IReadOnlyCollection<EntityType> SupportActionsDomainEntityTypes { get; }

        protected IDatastoreProxy Proxy { get; private set; }
        protected IWorkspace Workspace { get; private set; }

        #endregion

        #region public methods

        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
            Proxy = workspace.Proxy;
        }

        public bool ContainsEventType(EventTypeData eventTypeData)
        {
            // The full unfiltered list is rebuilt on every call, and the match relies on
            // EventTypeData equality.
            return GetEventTypes().Contains(eventTypeData);
        }
        public IList<EnumerationItem> GetEntityTypes()
        {
            var enumerationItemList = new List<EnumerationItem>();
            // Only entity types that are both in this provider's domain and in the global
            // action-capable set are offered.
            foreach (var type in SupportActionsDomainEntityTypes.Intersect(GlobalTypes.SupportActionsEntityTypes))
            {
                // Administrators and the Event type pass this check; any other user needs read
                // access to property group 0 for that type.
                bool hasReadAccess = Workspace.Proxy.IsAdministrator || type == EntityType.Event || Workspace.Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.ReadPropertyGroup0, type);

                if (hasReadAccess)
                {
                    EnumerationItem enumerationItem = EnumerationItem.BuildEnumerationItem(type);
                    if (enumerationItem != null && FeatureAvailabilityManager.Instance.IsAvailable(type))
                    {
                        enumerationItemList.Add(enumerationItem);
                    }
                }
            }
            // Sorted by display name ignoring case, so the order does not follow the enum values.
            enumerationItemList.Sort((i1, i2) => StringComparer.OrdinalIgnoreCase.Compare(i1.Name, i2.Name));
            return enumerationItemList;
        }

        public virtual IList<EventTypeItem> GetEventTypeItems(EntityType entityTypeFilter = EntityType.None)
        {
            var eventTypes = new List<EventTypeItem>();
            foreach (EventTypeData eventTypeData in GetEventTypes(entityTypeFilter))
            {
                // Positive types are built from the data itself, and the rest are looked up as
                // custom events; GetEventTypes never returns type 0.
                if (eventTypeData.Type > 0)
                {
                    eventTypes.Add(new EventTypeItem(eventTypeData));
                }
                else
                {
                    ICustomEvent customEvent = Proxy.EntityManager.SystemConfiguration.GetCustomEvent(eventTypeData.Type);
                    eventTypes.Add(new EventTypeItem(customEvent));
                }
            }
            eventTypes.Sort((i1, i2) => StringComparer.OrdinalIgnoreCase.Compare(i1.Name, i2.Name));
            return eventTypes;
        }

        public virtual void UpdateQueryEventTypes(Event2ActionPageQuery query)
        {
            // The base version assigns a new empty list to the query, which replaces any event
            // types already set on it.
            var enumerationItemList = new List<EventTypeData>();
            query.EventTypes = enumerationItemList;
        }

        protected List<EventTypeData> GetEventTypes(EntityType entityTypeFilter = EntityType.None)
        {
            var eventTypes = new HashSet<EventTypeData>();
            var eventTypeDataList = new List<EventTypeData>();
            // A filter outside this provider's domain yields an empty list at once;
            // EntityType.None means no filter.
            if (entityTypeFilter != EntityType.None && !SupportActionsDomainEntityTypes.Contains(entityTypeFilter))
            {
                return eventTypeDataList;
            }

            IBOUser loggedOnUser = Proxy.EntityManager.CurrentUser;
            IBOSystemConfiguration systemConfiguration = Proxy.EntityManager.GetEntity<IBOSystemConfiguration>(Guids.SystemConfiguration);

            if (systemConfiguration != null)
            {
                foreach (EventTypeData eventTypeData in systemConfiguration.Events)
                {
                    // Type 0 is skipped, and because HashSet.Add returns false for an entry
                    // already seen, a repeated event is handled only once; events that
                    // EventBuilder reports as not visible are dropped as well.
                    if (eventTypeData.Type != 0 && eventTypes.Add(eventTypeData) && EventBuilder.IsVisible(eventTypeData))
                    {
                        if (eventTypeData.Type > 0)
                        {
                            // One pairing is left out: when the filter is entity type 22, event
                            // type 4867 is excluded, while any other filter lets it through.
                            if (entityTypeFilter != (EntityType)22 || eventTypeData.Type != 4867)
                            {
                                IEntityTypeCollection sourceEntityTypes = EventBuilder.GetSourceEntityTypes(eventTypeData.EventType);
                                // With no filter, or the CommonEvent filter, an event is kept if
                                // at least one of its source types lies in the domain; with any
                                // other filter, the filter itself must be among its source types.
                                switch (entityTypeFilter)
                                {
                                    case EntityType.None:
                                    case EntityType.CommonEvent:
                                        if (sourceEntityTypes.All((EntityType sourceEntityType) => !SupportActionsDomainEntityTypes.Contains(sourceEntityType)))
                                            continue;
                                        break;
                                    default:
                                        if (!sourceEntityTypes.Contains(entityTypeFilter))
                                            continue;
                                        break;
                                }
                                // The event must then pass the security manager's display check,
                                // the domain hook, the user's privileges, feature availability and
                                // its feature flag; failing any one of these skips it.
                                if (!Proxy.SecurityManager.IsEventDisplayed((EventType)eventTypeData.Type) || !IsEventPartOfTheDomain(eventTypeData) || !PrivilegeHelper.IsDisplayed(loggedOnUser, (EventType)eventTypeData.Type) || 
                                    !FeatureAvailabilityManager.Instance.IsAvailable(eventTypeData) || 
                                    !FeatureAvailabilityManager.Instance.IsFeatureFlagEnabled(eventTypeData))
                                {
                                    continue;
                                }
                                eventTypeDataList.Add(eventTypeData);
                            }
                        }
                        else
                        {
                            // A custom event is kept only if it is found, its supported entity
                            // type matches the filter (None and CommonEvent accept any type), and
                            // that type belongs to the domain.
                            ICustomEvent customEvent = Proxy.EntityManager.SystemConfiguration.GetCustomEvent(eventTypeData.Type);
                            if (customEvent != null)
                            {
                                switch (entityTypeFilter)
                                {
                                    case EntityType.None:
                                    case EntityType.CommonEvent:
                                        break;
                                    default:
                                        if (customEvent.SupportedEntityType != entityTypeFilter)
                                            continue;
                                        break;
                                }
                                if (SupportActionsDomainEntityTypes.Contains(customEvent.SupportedEntityType))
                                {
                                    eventTypeDataList.Add(eventTypeData);
                                }
                            }
                        }
                    }
                }
            }
            return eventTypeDataList;
        }

        /// <summary>
        /// The base version accepts every event; a derived provider can override it to drop events
        /// outside its domain.
        /// </summary>
        protected virtual bool IsEventPartOfTheDomain(EventTypeData eventId)
        {
            return true;
        }

        #endregion
    }
}
