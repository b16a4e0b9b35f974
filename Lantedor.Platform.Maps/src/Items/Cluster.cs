/*
 * Represents a group of map objects as a single clickable map marker. The MOCluster constructor
 * takes the items and records their linked entity ids. It keeps the fields of the item with the
 * most critical alarm, or else of the newest recent event, and builds a rounded count label and a
 * size. At runtime, SupportsEvent decides whether an event concerns an entity in the cluster.
 * ProcessEvent adopts the incoming fields when the new alarm outranks the current one and copies
 * them to the matching child items, and ClearFields resets all of this. When the configuration
 * enables the badge, active alarm instances are tracked under a lock and summed with the items'
 * own counts into ActiveItems; otherwise the alarm colour is painted into BackgroundColor.
 */
using Lantedor.Extensions;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// Represents a cluster of items
    /// </summary>
    [MapLayer("{6ED1310F-A602-4C29-92DB-34FA69FAB725}", 12330, 100000, IsAlwaysDisplayed = true)]
    [FeatureAvailability(new[] { "{93F01C68-E7A1-4D46-A945-501A00F764C2}" })]
    public class Cluster : MapItem, IAlarmSupport
    {
        /* Constants
        /**************************************************************************************/
        private static readonly List<int> s_ranges = new List<int>
        {
            2, 3, 4, 5, 10, 20, 50, 100, 500, 1000
        };

        // Assigned once by the static constructor and left false when the current configuration is
        // not a UI configuration. It switches between badge mode, where active alarms are counted
        // into ActiveItems, and colour mode, where BackgroundColor takes the alarm colour.
        private static readonly bool ShowBadge;
        // HandleSingleClick extends each side of ItemsBounding by this fraction of its span, so
        // the new view is 140% of the items' extent on each axis.
        private const float ZoomMargin = 0.2f; /*20% of margin around bounding*/

        /* Dependency Properties
        /**************************************************************************************/
        public static readonly DependencyProperty ActiveItemsProperty =
            DependencyProperty.Register(nameof(ActiveItems), typeof(string), typeof(Cluster));

        // Defaults to Idle. Every change is routed to OnAlarmStateChanged, which only acts on
        // Acknowledged.
        public static readonly DependencyProperty AlarmStateProperty =
            DependencyProperty.Register(nameof(AlarmState), typeof(AlarmState), typeof(Cluster), new PropertyMetadata(AlarmState.Idle, OnPropertyAlarmStateChanged));

        // DodgerBlue is the idle colour that OnAlarmStateChanged and DeactivateAlarm restore after
        // an alarm colour was applied.
        public static readonly DependencyProperty BackgroundColorProperty =
            DependencyProperty.Register("BackgroundColor", typeof(SolidColorBrush), typeof(Cluster), new PropertyMetadata(new SolidColorBrush(Colors.DodgerBlue)));

        /* Fields
        /**************************************************************************************/
        private readonly Dictionary<Guid, List<int>> m_activeAlarms = new Dictionary<Guid, List<int>>();
        // Guards m_activeAlarms. That dictionary maps an alarm guid to the distinct instance ids
        // seen active: ProcessEvent adds to it, ClearFields empties it and UpdateActiveItemsCount
        // sums it.
        private readonly object m_alarmsLock = new object();
        // Holds the Link guids of the clustered items and is used for lookups by both
        // ContainsEntity overloads. It is filled only by the MOCluster constructor.
        private readonly HashSet<Guid> m_entities = new HashSet<Guid>();

        /* Accessors
        /**************************************************************************************/
        public LatLngRectangle ItemsBounding { get; private set; }

        protected override bool EnableMouseInputs => true;

        // Badge text: null when nothing is active, the exact count below 100, and "99+" from 100
        // upward.
        public string ActiveItems
        {
            get => (string)GetValue(ActiveItemsProperty);
            set => SetValue(ActiveItemsProperty, value);
        }

        public AlarmState AlarmState
        {
            get => (AlarmState)GetValue(AlarmStateProperty);
            set => SetValue(AlarmStateProperty, value);
        }

        public SolidColorBrush BackgroundColor
        {
            get => (SolidColorBrush)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        // Returned by SupportsEvent for non-alarm events whose source resolves to an entity in
        // this cluster, so it controls whether such events are accepted.
        public bool MonitorEvents { get; set; }

        /// <inheritdoc />
        public FieldsCollection Fields { get; set; }

        // Rounded label built once in the MOCluster constructor and written into the template's
        // count text block.
        public string ApproximateCount { get; private set; }

        // Set only by the MOCluster constructor. UpdateActiveItemsCount, OnApplyTemplate and
        // GetChildMapObjects enumerate it.
        public IEnumerable<IMapObject> Items { get; private set; }

        /* Overrides
        /**************************************************************************************/
        public override Guid LayerId => new Guid("{6ED1310F-A602-4C29-92DB-34FA69FAB725}");

        public override Guid Type => EntityTypeId.Cluster;

        public override bool IsSelectable => false;

        // Default bounds are turned off because GetBounds below supplies a fixed-size box.
        public override bool UseDefaultBounds => false;

        public override Rect GetBounds()
        {
            // The box sits at the cluster's canvas position and is sized by MinWidth and
            // MinHeight, which the MOCluster constructor sets to the cluster diameter.
            return new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), MinWidth, MinHeight);
        }

        public override bool CanEdit => false;

        /* Constructors
        /**************************************************************************************/
        public Cluster()
        {
        }

        // Runs once per type. It registers the default style key and reads the badge setting that
        // every cluster instance shares.
        static Cluster()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Cluster), new FrameworkPropertyMetadata(typeof(Cluster)));

            if (ApplicationConfigurationBase.GetCurrentConfiguration() is UiApplicationConfigurationBase config)
            {
                ShowBadge = config.Maps.ClusterShowsActiveItemsBadge;
            }
        }

        // Leaves Items, Fields and m_entities unset or empty; only the MOCluster constructor fills
        // them.
        public Cluster(MapObject mapObject, bool signalReadyOnLoad = true)
            : base(mapObject, signalReadyOnLoad)
        {
        }

        // Builds the cluster state from its items in one pass. It collects links, picks the
        // representative Fields, then derives the count label and the size.
        public Cluster(MOCluster cluster) : base(cluster)
        {
            Items = cluster.Items;
            FieldsCollection mostCriticalAlarmFields = null;
            var hasCriticalAlarm = false;
            foreach (var item in Items)
            {
                // Only linked items contribute to m_entities, so unlinked items never match
                // ContainsEntity.
                if (item.Link.HasValue)
                {
                    m_entities.Add(item.Link.Value);
                }

                if (item.Fields is not null)
                {
                    // A non-empty AlarmGuid marks the item as carrying an alarm. Once any alarm is
                    // seen, hasCriticalAlarm stops later plain events from replacing the choice.
                    if (item.Fields.GetValueOrDefault<Guid>("AlarmGuid") != Guid.Empty)
                    {
                        hasCriticalAlarm = true;
                        if (mostCriticalAlarmFields is null)
                        {
                            mostCriticalAlarmFields = item.Fields;
                        }
                        else
                        {
                            var criticalFieldsTimestamp = mostCriticalAlarmFields.GetValueOrDefault<DateTime>("AlarmTriggerTime");
                            var criticalFieldsPriority = mostCriticalAlarmFields.GetValueOrDefault<int>("AlarmPriority");

                            // A lower numeric priority counts as more critical. At equal priority,
                            // a strictly later AlarmTriggerTime wins. For example, priority 2
                            // replaces priority 5, and two priority-3 alarms keep the
                            // later-triggered one.
                            if (criticalFieldsPriority > item.Fields.GetValueOrDefault<int>("AlarmPriority"))
                            {
                                mostCriticalAlarmFields = item.Fields; // Item is most critical alarm
                            }
                            else if (criticalFieldsPriority == item.Fields.GetValueOrDefault<int>("AlarmPriority") &&
                                criticalFieldsTimestamp < item.Fields.GetValueOrDefault<DateTime>("AlarmTriggerTime"))
                            {
                                mostCriticalAlarmFields = item.Fields; // Item is the more recent critical alarm
                            }
                        }
                    }
                    else
                    {
                        // Remove events
                        if (DateTime.UtcNow - item.Fields.GetValueOrDefault<DateTime>("EventTimestamp") >= TimeSpan.FromSeconds(10))
                        {
                            // Loading events can take a while
                            // Avoid showing events of the past
                            item.Fields = null;
                        }

                        // After the age check, item.Fields may already be null. In that case
                        // mostCriticalAlarmFields can stay null, and a later item can still claim
                        // the slot.
                        if (mostCriticalAlarmFields is null)
                        {
                            mostCriticalAlarmFields = item.Fields;
                        }
                        else if (item.Fields is not null && !hasCriticalAlarm &&
                            mostCriticalAlarmFields.GetValueOrDefault<DateTime>("EventTimestamp") < item.Fields.GetValueOrDefault<DateTime>("EventTimestamp"))
                        {
                            // Check if the field item be the most recent event timestamp than the previous one
                            mostCriticalAlarmFields = item.Fields;
                        }
                    }
                }
            }

            // May be null when no item had alarm fields or a recent event. In that case AlarmState
            // keeps its Idle default.
            Fields = mostCriticalAlarmFields;
            if (Fields is not null)
            {
                AlarmState = Fields.GetValueOrDefault<AlarmState>("AlarmState");
            }

            ItemsBounding = cluster.ItemsBounding;
            // Maps the item count onto the largest s_ranges step not above it. Seven items pass 2,
            // 3, 4 and 5, then stop at 10, giving "5+". Three items give "3", and 1500 items give
            // "1000+".
            var count = Items.Count();
            //In case of too many item inside we just say it's 1000+
            var small = true;
            // The fallback is taken when the count is below the first step, because the loop then
            // breaks before any assignment.
            var approximateCount = s_ranges[0];
            foreach (var countRange in s_ranges)
            {
                // s_ranges is ascending, so the first step above the count ends the search.
                if (count < countRange)
                {
                    break;
                }

                approximateCount = countRange;
                // Steps from 5 upward mark the label as approximate, so a "+" is appended.
                if (countRange >= 5)
                {
                    small = false;
                }
            }

            if (small)
            {
                ApproximateCount = approximateCount.ToString();
            }
            else
            {
                ApproximateCount = approximateCount + "+";
            }

            // The diameter becomes both minimum dimensions. GetBounds reports the marker's size
            // from these values.
            MinHeight = cluster.Diameter;
            MinWidth = cluster.Diameter;
        }

        /* Private Methods
        /**************************************************************************************/

        protected override bool HandleSingleClick()
        {
            // Without a map instance there is nothing to zoom, and the click is reported as
            // unhandled.
            if (MapInstance is not null)
            {
                // The span's sign is carried into the margin, so each side moves outward in either
                // orientation. For example, longitudes -73.6 to -73.5 give a margin of 0.02 and a
                // view from -73.62 to -73.48.
                var xMargin = (ItemsBounding.BottomRight.Longitude - ItemsBounding.TopLeft.Longitude) * ZoomMargin;
                var yMargin = (ItemsBounding.BottomRight.Latitude - ItemsBounding.TopLeft.Latitude) * ZoomMargin;
                // With top latitude 45.6 and bottom 45.5, yMargin is -0.02, so the top becomes
                // 45.62 and the bottom 45.48, which widens the view northward and southward.
                var topMargin = ItemsBounding.TopLeft.Latitude - yMargin;
                var bottomMargin = ItemsBounding.BottomRight.Latitude + yMargin;
                var leftMargin = ItemsBounding.TopLeft.Longitude - xMargin;
                var rightMargin = ItemsBounding.BottomRight.Longitude + xMargin;

                // The arguments follow the top, left, bottom, right order used for this
                // constructor.
                MapInstance.ViewArea = new LatLngRectangle(topMargin, leftMargin, bottomMargin, rightMargin);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Alarm status changes
        /// </summary>
        private void OnAlarmStateChanged()
        {
            // Only acknowledgement restores the idle colour here. Other states keep whatever
            // colour Initialize or ProcessEvent applied.
            if (AlarmState == AlarmState.Acknowledged)
            {
                BackgroundColor = new SolidColorBrush(Colors.DodgerBlue);
            }
        }

        /// <summary>
        /// Mouse moved
        /// </summary>
        /// <param name="e">Mouse events args</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Marking the event handled while the left button is down stops the cluster from being
            // dragged. The base handler still runs afterward.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Do not allow the move
                e.Handled = true;
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Handles the AlarmState changed.
        /// </summary>
        /// <param name="d">The source on which the property was changed</param>
        /// <param name="e">Event arguments</param>
        private static void OnPropertyAlarmStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Cluster)?.OnAlarmStateChanged();
        }

        /// <summary>
        /// Handles the logical aspect of checking for active alarms.
        /// </summary>
        /// <returns></returns>
        public bool HasAlarmNotification()
        {
            // With no Fields there is no alarm to report. Otherwise the result depends solely on a
            // non-empty AlarmGuid.
            if (Fields is null)
            {
                return false;
            }

            return Fields.GetValueOrDefault<Guid>("AlarmGuid") != Guid.Empty;
        }

        /// <summary>
        /// Clear this icon from Alarm color if present
        /// </summary>
        public void DeactivateAlarm()
        {
            // Setting Idle does not recolour through OnAlarmStateChanged, which reacts only to
            // Acknowledged, so the colour is reset explicitly first. Fields and the badge
            // dictionary are left as they are.
            BackgroundColor = new SolidColorBrush(Colors.DodgerBlue);
            AlarmState = AlarmState.Idle;
        }

        /* Interface IMapObject
        /**************************************************************************************/

        /// <inheritdoc />
        public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);

            // Fields here comes from the MOCluster constructor. Its alarm is looked up only when a
            // workspace is available.
            if (workspace is not null && Fields is not null)
            {
                var alarm = workspace.Proxy.EntityManager.GetEntity<IBOAlarm>(Fields.GetValueOrDefault<Guid>("AlarmGuid"));
                if (alarm is not null)
                {
                    // In badge mode the colour is left to the item's style; only colour mode
                    // paints the alarm colour.
                    if (ShowBadge == false)
                    {
                        // If the IO beneath this cluster have an alarm color, apply it.
                        // In case of show badge the MapItem style color will be used
                        BackgroundColor = new SolidColorBrush(alarm.AlarmColor);
                    }
                }
            }

            // Has no effect unless ShowBadge is on.
            UpdateActiveItemsCount();
        }

        /// <inheritdoc />
        public override bool SupportsEvent(FieldsCollection fields)
        {
            // Without fields, a proxy or a map host, no lookups can be made, so the event is
            // declined.
            if (fields is null || Proxy is null || MapHost is null)
            {
                return false;
            }

            // Anything the base class accepts is accepted without the cluster-specific checks.
            if (base.SupportsEvent(fields))
            {
                return true;
            }

            var alarmGuid = fields.GetValueOrDefault<Guid>("AlarmGuid");
            var alarmSourceGuid = fields.GetValueOrDefault<Guid>("AlarmSourceGuid");

            // Alarm notification
            if (Proxy.EntityManager.GetEntity<IBOAlarm>(alarmGuid) is not null)
            {
                var containsEntity = false;

                // An alarm source counts only if it is one of this cluster's entities and is not a
                // user. Otherwise the alarm guid itself, then the alarm's attached entities, are
                // tried in turn.
                if (alarmSourceGuid != Guid.Empty && ContainsEntity(alarmSourceGuid) && Proxy.EntityManager.GetEntity<IBOUser>(alarmSourceGuid) is null)
                {
                    // The alarm source is not a user, so it is one of the entities of this cluster.
                    containsEntity = true;
                }
                else if (ContainsEntity(alarmGuid))
                {
                    containsEntity = true;
                }
                else
                {
                    // It could be other alarm sources
                    var attachedEntities = MapFieldsCollectionHelper.GetAlarmAttachedEntities(Proxy, alarmGuid);
                    // Matches when any attached entity is linked by an item of this cluster.
                    if (attachedEntities is not null && ContainsEntity(attachedEntities))
                    {
                        containsEntity = true;
                    }
                }

                if (containsEntity)
                {
                    // Updating AlarmState here changes the displayed state even before
                    // ProcessEvent runs.
                    AlarmState = fields.GetValueOrDefault<AlarmState>("AlarmState");
                    return true;
                }
            }

            // This is the fallback for non-alarm events or alarms outside the cluster: the source
            // is resolved through GetEntity, which may map an access point to its parent.
            var guid = fields.GetValueOrDefault<Guid>("SourceEntityGuid");
            var entity = GetEntity(guid);
            if (entity is not null)
            {
                // Whether it's a MapObject or IBO we have to check parent entity
                if (ContainsEntity(entity.EntityGuid) || ContainsEntity(entity.EntityGuid))
                {
                    // The event is accepted only when MonitorEvents is on.
                    return MonitorEvents;
                }
            }
            return false;
        }

        /// <inheritdoc />
        public override bool ProcessEvent(FieldsCollection fields)
        {
            // The base result is kept only when no priority comparison applies. Otherwise it is
            // replaced by the outcome of the comparison below.
            var processed = base.ProcessEvent(fields);
            // The comparison runs only when the cluster already holds fields and the incoming
            // fields carry both a trigger time and a priority.
            if (Fields is not null && fields.Contains("AlarmTriggerTime") && fields.Contains("AlarmPriority"))
            {
                var currentAlarmTime = Fields.GetValueOrDefault<DateTime>("AlarmTriggerTime");
                // A missing current priority is treated as byte.MaxValue (255), so any incoming
                // priority from 0 to 254 outranks it.
                var currentAlarmPriority = Fields.Contains("AlarmPriority") ? Fields.GetValueOrDefault<int>("AlarmPriority") : byte.MaxValue;

                processed = false;

                // A lower number is more critical. For example, current 2 against incoming 1
                // replaces. At equal priority, an incoming time equal to or later than the current
                // one also replaces, unlike the strict comparison in the constructor.
                if (currentAlarmPriority > fields.GetValueOrDefault<int>("AlarmPriority"))
                {
                    // New alarm priority is more critical
                    processed = true;
                }
                else if (currentAlarmPriority == fields.GetValueOrDefault<int>("AlarmPriority") &&
                    currentAlarmTime <= fields.GetValueOrDefault<DateTime>("AlarmTriggerTime"))
                {
                    // New alarm priority is the same but trigger time is more recent
                    processed = true;
                }
            }

            // When accepted, the fields are copied to the matching children that currently have a
            // view on the map, and then adopted by the cluster.
            if (processed)
            {
                // Fields is the one with most critical alarm. Need to update also items inside this cluster
                foreach (var item in GetChildMapObjects(fields))
                {
                    if (MapInstance.GetView(item.Guid) is not null)
                    {
                        item.Fields = fields;
                    }
                }

                Fields = fields;

                if (Fields is not null)
                {
                    AlarmState = fields.GetValueOrDefault<AlarmState>("AlarmState");

                    if (ShowBadge == false)
                    {
                        // Retrieve the alarm color if present to apply it
                        // In case of show badge the MapItem style color will be used
                        var alarm = Workspace.Proxy.EntityManager.GetEntity<IBOAlarm>(Fields.GetValueOrDefault<Guid>("AlarmGuid"));
                        // Colour is applied only when the alarm entity resolves.
                        if (alarm is not null)
                        {
                            BackgroundColor = new SolidColorBrush(alarm.AlarmColor);
                        }
                    }
                }
            }

            // Update badge if show badge
            if (fields is not null && ShowBadge)
            {
                // Only active alarm states are counted. Inactive ones leave the dictionary
                // unchanged and are removed only by ClearFields.
                if (fields.GetValueOrDefault<AlarmState>("AlarmState").IsActive())
                {
                    var alarmGuid = fields.GetValueOrDefault<Guid>("AlarmGuid");
                    var alarmInstanceId = fields.GetValueOrDefault<int>("AlarmInstanceID");

                    lock (m_alarmsLock)
                    {
                        // The first instance of an alarm guid creates its list. Later instances
                        // are appended once each, so a repeated instance id is never counted
                        // twice.
                        if (m_activeAlarms.ContainsKey(alarmGuid) == false)
                        {
                            m_activeAlarms.Add(alarmGuid, alarmInstanceId.ObjectToList());
                        }
                        else if (m_activeAlarms[alarmGuid].Contains(alarmInstanceId) == false)
                        {
                            m_activeAlarms[alarmGuid].Add(alarmInstanceId);
                        }
                    }
                }
            }

            // Refreshes the badge after each event, whether or not the fields were adopted.
            UpdateActiveItemsCount();
            // Returns false on every path, whatever the value of processed.
            return false;
        }

        /// <summary>
        /// Clear fields for this icon
        /// </summary>
        public override void ClearFields(FieldsCollection fields)
        {
            // After the base clears, the cluster's own fields and all its badge entries are reset.
            base.ClearFields(fields);
            Fields = null;

            // Inner objects need to be cleared
            foreach (var item in GetChildMapObjects(fields))
            {
                // Children are selected by the same rule ProcessEvent uses to push fields to them.
                item.Fields = null;
            }

            lock (m_alarmsLock)
            {
                // Empties every tracked alarm, not only the one named in fields, so the badge
                // falls back to the items' own counts.
                m_activeAlarms.Clear();
            }

            // Update badge
            UpdateActiveItemsCount();
        }

        // The cluster's z-order is derived from its map object's ZIndex.
        public override void OnApplyTemplate()
        {
            //Z-index is equal to count
            var zIndex = MapObject.ZIndex;
            // Shows the rounded count computed in the MOCluster constructor.
            if (GetTemplateChild("m_textBlockCount") is TextBlock textBlock)
            {
                textBlock.Text = ApproximateCount;
            }

            // Add 1 count to the zindex if greater than 1000
            if (Items.Count() >= 1000)
            {
                // Clusters of 1000 or more items are raised one step above that value.
                zIndex++;
            }

            // Applies the derived z-order before the base template handling runs.
            Panel.SetZIndex(this, zIndex);

            base.OnApplyTemplate();
        }

        // Returns true on the first attached id found among this cluster's links, and false for an
        // empty collection.
        private bool ContainsEntity(ICollection<Guid> entityIds)
        {
            foreach (var id in entityIds)
            {
                if (m_entities.Contains(id))
                {
                    return true;
                }
            }

            return false;
        }

        private bool ContainsEntity(Guid entityId)
        {
            return m_entities.Contains(entityId);
        }

        // Supplies an MOCluster as this item's backing map object.
        protected override IMapObject CreateMapObject()
        {
            return new MOCluster();
        }

        // Picks the clustered items an event applies to. An alarm that resolves matches items
        // linked to the alarm entity or to its attached entities. Otherwise, items linked to the
        // source entity resolved by GetEntity are used.
        private List<IMapObject> GetChildMapObjects(FieldsCollection fields)
        {
            var alarmGuid = fields.GetValueOrDefault<Guid>("AlarmGuid");
            // In badge mode the alarm source guid is used; in colour mode the source entity guid
            // is used.
            var activeGuid = ShowBadge ? fields.GetValueOrDefault<Guid>("AlarmSourceGuid") : fields.GetValueOrDefault<Guid>("SourceEntityGuid");

            var childs = new List<IMapObject>();

            var alarm = Proxy.EntityManager.GetEntity<IBOAlarm>(alarmGuid);
            if (alarm is not null)
            {
                // IMPORTANT : Because we don't have the same management of alarm like on Operator client with the Shared Alarm
                // We have to be carful with a multi occurrence alarm
                var attachedEntities = MapFieldsCollectionHelper.GetAlarmAttachedEntities(Proxy, alarmGuid);

                // Once the alarm resolves, this list is returned even if empty, so the
                // source-entity path is not tried.
                foreach (var mapObject in Items)
                {
                    if ((mapObject.Link == alarm.EntityGuid) ||
                        (mapObject.Link.HasValue && attachedEntities is not null && attachedEntities.Contains(mapObject.Link.Value)))
                    {
                        childs.Add(mapObject);
                    }
                }
                return childs;
            }

            // Only reached when the alarm guid does not resolve to an alarm.
            var parentEntity = GetEntity(activeGuid);
            if (parentEntity is not null)
            {
                foreach (var mapObject in Items.Where(mapObject => mapObject.Link == parentEntity.EntityGuid))
                {
                    childs.Add(mapObject);
                }
            }

            return childs;
        }

        /// <summary>
        /// Try to get Entity related to the event source
        /// </summary>
        private IBOEntity GetEntity(Guid sourceId)
        {
            // Resolves the source to the entity the cluster tracks, or null. Types other than
            // those listed below give null.
            var sourceEntity = Proxy.EntityManager.GetEntity<IBOEntity>(sourceId);

            var zoneId = Guid.Empty;

            IBOEntity entity = null;
            if (sourceEntity is not null)
            {
                switch (sourceEntity.Type)
                {
                    case EntityType.AccessPoint:
                        // We need to check parent

                        var accessPoint = sourceEntity as IBOAccessPoint;
                        // An access point stands in for the entity returned by GetParentAPG. An
                        // empty guid leaves the result null.
                        zoneId = accessPoint?.GetParentAPG() ?? Guid.Empty;
                        if (zoneId != Guid.Empty)
                        {
                            entity = Proxy.EntityManager.GetEntity<IBOEntity>(zoneId);
                        }
                        break;
                    // Doors, cameras and intrusion detection areas are tracked directly.
                    case EntityType.Door:
                    case EntityType.Camera:
                    case EntityType.IntrusionDetectionArea:
                        entity = sourceEntity;
                        break;
                    default:
                        break;
                }
            }
            return entity;
        }

        public void UpdateActiveItemsCount()
        {
            // Outside badge mode, ActiveItems is never updated.
            if (ShowBadge == false)
            {
                return;
            }

            var activeItemsCount = 0;
            // Each alarm contributes the number of distinct active instances recorded for it.
            lock (m_alarmsLock)
            {
                foreach (var alarmInfo in m_activeAlarms)
                {
                    activeItemsCount += alarmInfo.Value.Count;
                }
            }

            // Add clustered icon counts
            foreach (var item in Items)
            {
                // Adds the active counts already carried by the clustered items.
                activeItemsCount += item.ClusteredActiveItems;
            }

            // Zero clears the badge text so that nothing is shown.
            if (activeItemsCount == 0)
            {
                ActiveItems = null;
                return;
            }

            // For example, 42 displays "42", while 150 is capped as "99+".
            if (activeItemsCount < 100)
            {
                ActiveItems = activeItemsCount.ToString();
                return;
            }

            ActiveItems = "99+";
        }
    }
}
