using System.Collections.Generic;
using System.Linq;
using Lantedor.Platform.Interfaces.Correlation;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Windows.Data.Events;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Data.Actions
{
    /// <summary>
    /// Events provider corresponding to all types of events.
    /// </summary>
    public sealed class AllEventsProvider : EventsProviderBase
    {
        /// <inheritdoc />
        public AllEventsProvider(IWorkspace workspace)
        {
            Initialize(workspace);
        }
        /// <inheritdoc />
        public AllEventsProvider()
        {
        }

        /// <inheritdoc />
        public override string Name { get; } = TLanguage.GetString(826);

        /// <inheritdoc />
        public override SmallImage Image { get; }

        /// <summary>
        /// Indicates if events such as ActionTyped events should be added to the list or not.
        /// </summary>
        public bool AddCorrelationEvents { get; set; }

        /// <summary>
        /// Gets the list of entity types supported by actions
        /// </summary>
        protected override IReadOnlyCollection<EntityType> SupportActionsDomainEntityTypes { get; } = Define.GlobalTypes.SupportActionsEntityTypes;

        /// <inheritdoc />
        public override IList<EventTypeItem> GetEventTypeItems(EntityType entityTypeFilter = EntityType.Unknown)
        {
            // Correlation events are appended after the base list only when requested.
            var res = base.GetEventTypeItems(entityTypeFilter);
            if (AddCorrelationEvents)
            {
                // Registrations are grouped under one parent item, added only when at least one is
                // event driven.
                var parent = new CorrelationEventTypeItem(null);
                var registrations = Proxy.CorrelationManager.Registrations;

                //Sorting by the DataTypeName
                foreach (var registration in registrations.OrderBy(x => x.DataTypeName))
                {
                    // Registrations that are not event driven cannot start actions and are
                    // skipped.
                    if (registration.IsEventDriven)
                        parent.Children.Add(new CorrelationEventTypeItem(registration));
                }

                if (parent.Children.Any())
                    res.Add(parent);
            }
            return res;
        }
    }
}
