using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Platform.Windows.Data.Actions;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Workspace;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests.Reporting
{
    public class CatalogueTests
    {
        /// <summary>
        /// The events an action's browser lists: custom events whose entity type is in the domain; hidden events (by the
        /// security manager or the catalogue) and events no entity type of the domain sources are left out.
        /// </summary>
        [Fact]
        public void AllEventsProviderListsTheDomainsEventsAndLeavesHiddenOnesOut()
        {
            ICustomEvent Custom(int id, EntityType type) => Fake<ICustomEvent>.Of((n, a) => n == "get_EventID" ? (object)id : n == "get_SupportedEntityType" ? (object)type : null);
            var customs = new[] { Custom(-5, EntityType.Door), Custom(-6, EntityType.Device) };
            var events = new List<EventTypeData>
            {
                new EventTypeData(-5),                     // custom event of a door: listed
                new EventTypeData(-6),                     // custom event of a device, no action domain type
                new EventTypeData(EventType.DoorHeld),     // the security manager hides it
                new EventTypeData(EventType.NA),           // not visible in the catalogue
                new EventTypeData(EventType.StatusChange), // no entity type of the domain sources it
            };
            var config = Fake<IBOSystemConfiguration>.Of((n, a) => n == "get_Events" ? events : n == "GetCustomEvent" ? (object)Array.Find(customs, c => c.EventID == (int)a[0]) : null);
            var user = Fake<IBOUser>.Of();
            var manager = Fake<IEntityManager>.Of((n, a) => n == "get_CurrentUser" ? user : n == "GetEntity" || n == "get_SystemConfiguration" ? (object)config : null);
            var security = Fake<ISecurityManager>.Of((n, a) => n == "IsEventDisplayed" ? (object)((EventType)a[0] != EventType.DoorHeld) : null);
            var proxy = Fake<IDatastoreProxy>.Of((n, a) => n == "get_EntityManager" ? manager : n == "get_SecurityManager" ? (object)security : null);

            var provider = new AllEventsProvider(new HostWorkspace(ApplicationType.SecurityDesk, proxy));

            Assert.True(provider.ContainsEventType(new EventTypeData(-5)));
            Assert.False(provider.ContainsEventType(new EventTypeData(-6)));
            Assert.False(provider.ContainsEventType(new EventTypeData(EventType.DoorHeld)));
            Assert.False(provider.ContainsEventType(new EventTypeData(EventType.NA)));
            Assert.False(provider.ContainsEventType(new EventTypeData(EventType.StatusChange)));
        }

        /// <summary>The event browser filtered on doors lists, by name, the built-in events a door sources and the door's custom events.</summary>
        [Fact]
        public void TheEventsADoorCanSourceAreListedByName()
        {
            var bell = Fake<ICustomEvent>.Of((n, a) => n == "get_EventID" ? -5 : n == "get_EventName" ? "Bell" : n == "get_SupportedEntityType" ? (object)EntityType.Door : null);
            var events = new List<EventTypeData> { new EventTypeData(EventType.Entry), new EventTypeData(EventType.DoorForced), new EventTypeData(-5), new EventTypeData(EventType.AccessGranted) };
            var config = Fake<IBOSystemConfiguration>.Of((n, a) => n == "get_Events" ? events : n == "GetCustomEvent" ? (object)bell : null);
            var user = Fake<IBOUser>.Of();
            var manager = Fake<IEntityManager>.Of((n, a) => n == "get_CurrentUser" ? user : n == "GetEntity" || n == "get_SystemConfiguration" ? (object)config : null);
            var proxy = Fake<IDatastoreProxy>.Of((n, a) => n == "get_EntityManager" ? manager : n == "get_SecurityManager" ? (object)Fake<ISecurityManager>.Of((m, b) => true) : null);

            var items = new AllEventsProvider(new HostWorkspace(ApplicationType.SecurityDesk, proxy)).GetEventTypeItems(EntityType.Door);

            // Built-in events are named by their text id (the event type's number here): AccessGranted 1, DoorForced 6.
            Assert.Equal(new[] { "1", "6", "Bell" }, items.Select(i => i.Name));
            Assert.Equal(new[] { (int)EventType.AccessGranted, (int)EventType.DoorForced, -5 }, items.Select(i => i.EventId));
            Assert.Same(bell, items[2].CustomEvent);
        }
    }
}
