namespace Lantedor.Synergis.Windows.Data.Events
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using Lantedor.Collections;
    using Lantedor.Sentinel.Common.Config.Define;
    using Lantedor.Sentinel.Common.Enumerations;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Routables.Events;
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;

    #endregion 

    /// <summary>
    /// This class represents the event enumerator; it holds a set of event items that can be enumerated.
    /// </summary>
    public class EventEnumerator : DependencyObject
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EventEnumerator"/> class.
        /// </summary>
        public EventEnumerator()
        {
            // Exposes m_nodes as a live read-only view, so rebuilding m_nodes updates bindings on
            // Nodes while outside code cannot add or remove root nodes.
            Nodes = new ReadOnlyObservableCollection<object>(m_nodes);
        }

        #endregion 

        #region Protected Fields

        /// <summary>
        /// Dictionary containing each type and its corresponding tree node item.
        /// </summary>
        protected readonly Dictionary<int, EventTreeNode> m_dicItems = new Dictionary<int, EventTreeNode>();

        /// <summary>
        /// List of all the event type items curently in the list of nodes.
        /// </summary>
        protected readonly List<EventTreeNode> m_items = new List<EventTreeNode>();

        #endregion 

        #region Private Fields

        /// <summary>
        /// Event data organised with tree nodes.
        /// </summary>
        private readonly ObservableCollection<object> m_nodes = new ObservableCollection<object>();

        #endregion 

        #region Properties

        /// <summary>
        /// Gets the event enumerator tree nodes.
        /// </summary>
        /// <value>The tree nodes.</value>
        public ReadOnlyObservableCollection<object> Nodes { get; }

        #endregion 

        #region Public Methods and Operators

        /// <summary>
        /// Gets all leaf item nodes in the list of specified root nodes.
        /// </summary>
        /// <param name="rootNodes">The root nodes.</param>
        /// <returns>A list of item nodes leaves.</returns>
        public static List<ItemTreeNode> GetLeafEventNodes(IEnumerable<ItemTreeNode> rootNodes)
        {
            // Recursive depth-first walk that returns nodes with no children in tree order; an
            // empty input gives an empty list.
            var children = new List<ItemTreeNode>();

            foreach (var node in rootNodes)
            {
                // The child count is read from the sorted view, but recursion walks TreeNodeItems,
                // so leaves come out in insertion order rather than display order.
                if (node.Items.Count > 0)
                {
                    children.AddRange(GetLeafEventNodes(node.TreeNodeItems));
                }
                else
                {
                    // A node with no children counts as a leaf even if it is a grouping node, so
                    // callers filter with OfType<EventTreeNode>.
                    children.Add(node);
                }
            }

            return children;
        }

        /// <summary>
        /// Gets all parent nodes in the list of specified root nodes.
        /// </summary>
        /// <param name="rootNodes">The root nodes.</param>
        /// <returns>A list of item nodes parents.</returns>
        public static List<ItemTreeNode> GetParentNodes(IEnumerable<ItemTreeNode> rootNodes)
        {
            // Returns only nodes that have children, in post-order: every descendant parent is
            // listed before its ancestor.
            var children = new List<ItemTreeNode>();

            foreach (var node in rootNodes)
            {
                if (node.Items.Count > 0)
                {
                    children.AddRange(GetParentNodes(node.TreeNodeItems));
                    // Added after its descendants so a caller walking the list can settle inner
                    // nodes before outer ones.
                    children.Add(node);
                }
            }

            return children;
        }

        /// <summary>
        /// Gets the selected event types by NOT CHECKING(To use by default)
        /// </summary>
        /// <returns></returns>
        public Collection<EventTypeData> GetSelectedEventTypes()
        {
            var selectedEvents = new Collection<EventTypeData>();
            // m_items holds both standalone event nodes and the children of grouping nodes; taking
            // leaves and filtering to EventTreeNode keeps only checkable event types.
            var items = GetLeafEventNodes(m_items).OfType<EventTreeNode>();

            foreach (EventTreeNode item in items)
            {
                if (item.IsSelected)
                {
                    selectedEvents.Add(item.EventTypeData);
                }
            }

            return selectedEvents;
        }

        /// <summary>
        /// Gets a list of selected items and the text of the last selected item
        /// </summary>
        /// <param name="singleSelectionText">The text of the last selected item (or empty string if no item is selected)</param>
        /// <returns>
        /// The selected items as a list of EventTypeData
        /// </returns>
        public List<EventTypeData> GetSelectedItems(out string singleSelectionText)
        {
            var lst = new List<EventTypeData>();
            var items = GetLeafEventNodes(m_items).OfType<EventTreeNode>();
            // Stays empty when nothing is selected; otherwise it ends holding the text of the last
            // selected leaf in enumeration order, not the most recently clicked one.
            singleSelectionText = string.Empty;
            foreach (var item in items)
            {
                if (item.IsSelected)
                {
                    singleSelectionText = item.Text;
                    lst.Add(item.EventTypeData);
                }
            }

            return lst;
        }

        /// <summary>
        /// Gets a list of selected items.
        /// </summary>
        /// <returns>The selected items as a list of EventTypeData</returns>
        public List<EventTypeData> GetSelectedItems()
        {
            string unused;
            return GetSelectedItems(out unused);
        }

        /// <summary>
        /// Removes the selected item.
        /// </summary>
        public void RemoveSelectedItems(List<EventTypeData> lst)
        {
            // IsSelected is a dependency property, so it may only be set on the thread that owns
            // this object; the work is wrapped so it can be marshalled.
            Action action = () =>
                {
                    var items = GetLeafEventNodes(m_items).OfType<EventTreeNode>();

                    foreach (var item in items)
                    {
                        // A null list leaves every item unchanged, and only matching items are
                        // cleared; others keep their state.
                        if ((lst != null) && lst.Contains(item.EventTypeData))
                        {
                            item.IsSelected = false;
                        }
                    }
                };
            if (Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                // Invoke is synchronous, so selection has changed by the time this method returns.
                Dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Selects all the items in the collection.
        /// </summary>
        public void SelectAllItems()
        {
            // Not marshalled like the other selection setters, so this must be called on the
            // owning thread or SetValue throws.
            foreach (var item in m_items)
            {
                item.IsSelected = true;
            }
        }

        /// <summary>
        /// Sets the event types of entities.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="entityTypes">The entity types.</param>
        public void SetEntityEventTypes(IDatastoreProxy proxy, IList<EntityType> entityTypes)
        {
            // Guid.Empty is passed as the role, and the tree is always sorted by text after
            // priority.
            SetEntityEventTypes(proxy, Guid.Empty, entityTypes, null, true, false);
        }

        /// <summary>
        /// Sets the event types of entities.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="entityTypes">The entity types.</param>
        public void SetIndirectSourceEventType(IDatastoreProxy proxy, IList<EntityType> entityTypes)
        {
            // Same as SetEntityEventTypes except that the entity type nodes are built for an
            // indirect source.
            SetEntityEventTypes(proxy, Guid.Empty, entityTypes, null, true, true);
        }

        /// <summary>
        /// Sets the event types of an entity.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="entityType">The entity type.</param>
        /// <param name="exclusions">The exclusions.</param>
        /// <param name="sort">if set to <c>true</c> [sort].</param>
        public void SetEntityEventTypes(IDatastoreProxy proxy, EntityType entityType, IList<EventTypeData> exclusions, bool sort)
        {
            var types = new List<EntityType> { entityType };
            SetEntityEventTypes(proxy, Guid.Empty, types, exclusions, sort, false);
        }

        /// <summary>
        /// Sets the event types of entities.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="entityTypes">The entity types.</param>
        /// <param name="exclusions">The exclusions.</param>
        /// <param name="sort">if set to <c>true</c> [sort].</param>
        public void SetEntityEventTypes(IDatastoreProxy proxy, IList<EntityType> entityTypes, IList<EventTypeData> exclusions, bool sort)
        {
            SetEntityEventTypes(proxy, Guid.Empty, entityTypes, exclusions, sort, false);
        }

        /// <summary>
        /// Update the list of event node to only show event for specific roles.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="role">The role.</param>
        /// <param name="exclusions">The exclusions.</param>
        public void SetRoleTypeFilter(IDatastoreProxy proxy, Guid role, IList<EventTypeData> exclusions)
        {
            List<EntityType> entities = new List<EntityType>();

            entities.Add(EntityType.Role);

            SetEntityEventTypes(proxy, role, entities, exclusions, true, false);
        }

        /// <summary>
        /// Sets the selected items from a (possibly empty) list of item identifiers.
        /// This method will select the tree nodes with the corresponding identifier.
        /// If the collection is empty, all items will be unselected.
        /// </summary>
        /// <param name="selectedIds">The selected identifiers.</param>
        public void SetSelectedItems(List<int> selectedIds)
        {
            var events = new Collection<EventTypeData>();
            // A null list throws here; pass an empty list to clear the selection.
            foreach (var id in selectedIds)
            {
                // Builds lookup keys from raw identifiers; matching then relies on EventTypeData
                // equality through Contains.
                events.Add(new EventTypeData(id));
            }

            SetSelectedItems(events);
        }

        /// <summary>
        /// Sets the selected items from a list(can be empty) of event data.
        /// This method will select the tree nodes with the corresponding eventdata.
        /// If the collection is empty, all the items will be unselected.
        /// </summary>
        /// <param name="selectedItems">The selected items.</param>
        public void SetSelectedItems(Collection<EventTypeData> selectedItems)
        {
            Action action = () =>
                {
                    var items = GetLeafEventNodes(m_items).OfType<EventTreeNode>();

                    foreach (var item in items)
                    {
                        // Every leaf is assigned, so items absent from the list, or all items when
                        // the list is null, become unselected.
                        item.IsSelected = (selectedItems != null) && selectedItems.Contains(item.EventTypeData);
                    }
                };
            if (Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Unselects all the items in the collection.
        /// </summary>
        public void UnselectAllItems()
        {
            // Runs on the calling thread, like SelectAllItems.
            foreach (var item in m_items)
            {
                item.IsSelected = false;
            }
        }

        #endregion 

        #region Methods

        /// <summary>
        /// Builds the list of choices for the event type(s).
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="role">The role.</param>
        /// <param name="entityTypes">The entity types.</param>
        /// <param name="exclusions">The exclusions.</param>
        /// <param name="indirectedSource">Is the source is an indirected source?</param>
        /// <returns>The items as a list of event tree nodes.</returns>
        protected virtual List<ItemTreeNode> BuildNodes(IDatastoreProxy proxy, Guid role, IList<EntityType> entityTypes, IList<EventTypeData> exclusions, bool indirectedSource)
        {
            // The caller's exclusions list is modified further down, so the new entries below are
            // visible to the caller once this returns.
            if (exclusions == null)
            {
                exclusions = new List<EventTypeData>();
            }

            var systemNodes = new List<ItemTreeNode>();
            // An empty entity type list means all entity types that support actions; the caller's
            // list is not touched.
            if (entityTypes.Count == 0)
            {
                entityTypes = GlobalTypes.SupportActionsEntityTypes;
            }

            // The three shared event nodes are only built when more than one entity type is shown.
            if (entityTypes.Count > 1)
            {
                //Those three event types should only appear one time for all the entities
                bool hasCameraPlayback = false;
                bool doorAlarms = false;
                bool zoneAlarms = false;

                foreach (EventTypeData eventTypeData in exclusions)
                {
                    if (eventTypeData.EventType == EventType.ActionTriggerCameraPlayback)
                    {
                        doorAlarms = true;
                    }

                    if (eventTypeData.EventType == EventType.ActionTriggerCameraLiveCamera)
                    {
                        hasCameraPlayback = true;
                    }

                    if (eventTypeData.EventType == EventType.DoorAlarm)
                    {
                        zoneAlarms = true;
                    }

                    //When three items are found, no need to check all the exclusion items
                    if (doorAlarms && hasCameraPlayback && zoneAlarms)
                    {
                        break;
                    }
                }

                //These three(3) nodes are added one time only.
                if (!doorAlarms)
                {
                    var doorAlarmNode = new EventTreeNode(new EventTypeData(EventType.ActionTriggerCameraPlayback), null) { Icon = ImageProvider.GetImageSource(Images.SmallImage.rtrSmallHardwareActionCut) };
                    // Priorities 1 to 3 sort these nodes ahead of all others, whose priority
                    // defaults to int.MaxValue, and keep them in this fixed order.
                    doorAlarmNode.Priority = 1;
                    systemNodes.Add(doorAlarmNode);
                    m_items.Add(doorAlarmNode);
                    // Dictionary.Add throws on a duplicate key; it is safe here only because the
                    // caller clears m_dicItems before building.
                    m_dicItems.Add((int)EventType.ActionTriggerCameraPlayback, doorAlarmNode);
                }

                if (!hasCameraPlayback)
                {
                    var hasCameraPlaybackNode = new EventTreeNode(new EventTypeData(EventType.ActionTriggerCameraLiveCamera), null) { Icon = ImageProvider.GetImageSource(Images.SmallImage.rtrSmallCameraArchiveOut) };
                    hasCameraPlaybackNode.Priority = 2;
                    systemNodes.Add(hasCameraPlaybackNode);
                    m_items.Add(hasCameraPlaybackNode);
                    m_dicItems.Add((int)EventType.ActionTriggerCameraLiveCamera, hasCameraPlaybackNode);

                    // We don't want this event in the custom events list
                    exclusions.Add(hasCameraPlaybackNode.EventTypeData);
                }

                if (!zoneAlarms)
                {
                    var zoneCameraAlarmNode = new EventTreeNode(new EventTypeData(EventType.DoorAlarm), null) { Icon = ImageProvider.GetImageSource(Images.SmallImage.rtrFeedbackDoorForced) };
                    zoneCameraAlarmNode.Priority = 3;
                    systemNodes.Add(zoneCameraAlarmNode);
                    m_items.Add(zoneCameraAlarmNode);
                    m_dicItems.Add((int)EventType.DoorAlarm, zoneCameraAlarmNode);

                    // We don't want this event in the custom events list
                    exclusions.Add(zoneCameraAlarmNode.EventTypeData);
                }
            }

            //// Find all entities with built-in event types
            var nonExclusiveEntityTypes = new List<EntityType>();
            var entityNodes = new List<EntityTypeTreeNode>();
            foreach (var entityType in entityTypes)
            {
                //// Special case for "None"
                if (entityType == EntityType.None)
                {
                    // None has no entity type node of its own and only contributes to the custom
                    // events group.
                    nonExclusiveEntityTypes.Add(entityType);
                    continue;
                }

                var entityTypeConfig = GlobalTypes.GetEntityDefinition(entityType);
                // Entity types that are hidden or do not support actions get no node, even if the
                // caller listed them.
                if (!entityTypeConfig.IsDisplayed || !GlobalTypes.SupportActionsEntityTypes.Contains(entityType))
                    continue;

                var entityTypeNode = new EntityTypeTreeNode(proxy, entityType, role, exclusions, indirectedSource);
                entityNodes.Add(entityTypeNode);

                if (entityTypeNode.SupportCustomEvents)
                {
                    nonExclusiveEntityTypes.Add(entityType);
                }

                foreach (EventTreeNode subItem in entityTypeNode.Items)
                {
                    m_items.Add(subItem);
                    // The same event type can occur under several entities; m_items keeps every
                    // node, while the dictionary keeps only the first one seen.
                    if (!m_dicItems.ContainsKey(subItem.EventTypeData.Type))
                    {
                        m_dicItems.Add(subItem.EventTypeData.Type, subItem);
                    }
                }

                // Empty entity nodes are still counted in entityNodes but are not shown.
                if (entityTypeNode.Items.Count > 0)
                {
                    systemNodes.Add(entityTypeNode);
                }
            }

            // A lone entity group is expanded so its events are visible without an extra click.
            if (entityNodes.Count == 1)
            {
                entityNodes[0].IsExpanded = true;
            }

            // Custom events are gathered once for every entity type that supports them, plus None.
            if (nonExclusiveEntityTypes.Count > 0)
            {
                var customEventsNode = new CustomEventsTreeNode(proxy, nonExclusiveEntityTypes);
                foreach (EventTreeNode subItem in customEventsNode.Items)
                {
                    m_items.Add(subItem);
                    if (!m_dicItems.ContainsKey(subItem.EventTypeData.Type))
                    {
                        m_dicItems.Add(subItem.EventTypeData.Type, subItem);
                    }
                }

                if (customEventsNode.Items.Count > 0)
                {
                    systemNodes.Add(customEventsNode);
                }
            }

            return systemNodes;
        }

        private void SetEntityEventTypes(IDatastoreProxy proxy, Guid role, IList<EntityType> entityTypes, IList<EventTypeData> exclusions, bool sort, bool indirectedSource)
        {
            // Clearing before building is required because BuildNodes appends to m_items and
            // m_dicItems and would otherwise keep stale nodes or throw on duplicate keys.
            m_nodes.Clear();
            m_items.Clear();
            m_dicItems.Clear();
            List<ItemTreeNode> nodes = BuildNodes(proxy, role, entityTypes, exclusions, indirectedSource);

            ICollectionView view = new ListCollectionView(nodes);
            // Priority always sorts first; text sorting is optional, so unsorted ties keep the
            // order BuildNodes produced.
            view.SortDescriptions.Add(new SortDescription(ItemTreeNode.PriorityProperty.Name, ListSortDirection.Ascending));
            if (sort)
            {
                view.SortDescriptions.Add(new SortDescription(ItemTreeNode.TextProperty.Name, ListSortDirection.Ascending));
            }

            // The sorted order is copied into m_nodes once; later priority or text changes do not
            // re-sort the root list.
            foreach (ItemTreeNode node in view)
            {
                m_nodes.Add(node);
            }
        }

        #endregion 
    }
}
