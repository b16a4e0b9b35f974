/*
 * Shows an alarm entity on a map as an item whose alarm state is held in a dependency property.
 * The static constructor registers State with a default of Normal and a change callback. When the
 * state becomes Acknowledged, the item hides its tile and notification and deselects itself.
 * Initialize loads the alarm business object, which IsUpdateRequired and Update then use to detect
 * and apply custom icon changes on the dispatcher. SupportsEvent copies the state from matching
 * event fields, and clicks or display requests pick either active-alarm display or the acknowledge
 * path through AlarmSupportHelper, depending on the current state.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Maps.Common;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Platform.Common;
using Lantedor.Workspace;
using MapEntityAction = Lantedor.Platform.Common.Enumerations.MapEntityAction;

namespace Lantedor.Platform.Maps.Items
{
    using EntityImage = Lantedor.Platform.Common.Core.EntityImage;
    using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
    /// <summary>
    /// The layer GUID here is the same value that LayerId returns.
    /// </summary>
    [MapLayer("{A30D01AD-8606-496B-B9E9-2FF61AC4BB00}", 1374, 2600)]
    [Synergis.Common.Config.Enumerations.FeatureAvailability(new string[] { "FA3AC66D-8B8D-426E-8C3E-3B7E46576E48", "39889E92-6622-44E2-B08D-3D7C3FC50D03" })]
    public class Alarm : EntityMapItem, IAlarmSupport
    {
        // Registered in the static constructor with a default of Normal, and
        // OnPropertyStateChanged as its change callback.
        public static readonly DependencyProperty StateProperty;

        // Stays null unless Initialize receives a workspace, and while it is null the custom icon
        // logic in IsUpdateRequired and Update is skipped.
        private IBOAlarm m_boAlarm;

        public override Guid LayerId => new Guid("{A30D01AD-8606-496B-B9E9-2FF61AC4BB00}");

        /// <summary>
        /// Provides the alarm state.
        /// </summary>
        public AlarmState State
        {
            // An item whose value was never set reads Normal, the registered default.
            get => (AlarmState)GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        /// <summary>
        /// Gets/Sets the Alarm State
        /// </summary>
        public AlarmState AlarmState
        {
            // Wraps State, so setting either property writes the same dependency property and runs
            // the same change callback.
            get { return State; }
            set { State = value; }
        }

        //
        // Summary:
        //     Deactivates the alarm.
        public void DeactivateAlarm()
        {
            State = AlarmState.Normal;
            // This writes the same property, with the same value that State was just given.
            AlarmState = AlarmState.Normal;
        }

        public override IList<EntityType> SupportedEntityTypes
        {
            get
            {
                // Builds a new one-element list on each call, so callers can't share or change a
                // cached list.
                return new List<EntityType>
                {
                    EntityType.Alarm
                };
            }
        }


        public override Guid Type
        {
            get
            {
                return EntityTypeId.Alarm;
            }
        }

        // Returning false tells the base class that this item does not take part in hiding events.
        protected override bool SupportHideEvents => false;

        #region Construction

        static Alarm()
        {
            // Any change to State runs OnPropertyStateChanged, which is how acknowledgement
            // cleanup is triggered.
            StateProperty = DependencyProperty.Register("State", typeof(AlarmState),
                typeof(Alarm),
                new PropertyMetadata(AlarmState.Normal, OnPropertyStateChanged));
            // Points the default style key at Alarm, so the control picks up the Alarm style
            // instead of the base item's style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Alarm), new FrameworkPropertyMetadata(typeof(Alarm)));
        }


        public Alarm()
        {
            // The other constructors don't assign State and rely on the registered default.
            State = AlarmState.Normal;
        }

        public Alarm(Guid entityId)
            : base(entityId)
        {
        }


        public Alarm(MOAlarm alarm) : base(alarm)
        {
        }

        /// <summary>
        /// Occurs when the State dependency property changed
        /// </summary>
        private static void OnPropertyStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var alarm = d as Alarm;
            // The callback is static, so it first resolves the owning instance and ignores any
            // object that isn't an Alarm.
            if (alarm == null)
                return;

            alarm.OnStateChanged();
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var grid = this.GetTemplateChild("PART_Grid") as Grid;
            if (grid != null)
            {
                // Refreshes the tooltip binding on the template grid once the template's parts
                // exist.
                var fe = grid.GetBindingExpression(ToolTipProperty);
                if (fe != null)
                {
                    fe.UpdateTarget();
                }
            }

            // Stays null if there is no template or it has no PART_Ellipse.
            EllipseSelection = Template?.FindName("PART_Ellipse", this) as System.Windows.Shapes.Ellipse;
        }

        public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);

            // Load an instance of the alarm
            if (workspace != null)
            {
                // Fetched once, for the EntityId current at initialization.
                m_boAlarm = workspace.Proxy.EntityManager.GetEntity<IBOAlarm>(EntityId);
            }
        }


        public override bool IsUpdateRequired(EventUpdateData update)
        {
            if (base.IsUpdateRequired(update))
            {
                return true;
            }
            else
            {
                // Beyond the base rules, an update counts only when it is for this entity, is of
                // type Alarm, and the loaded alarm's custom icon differs from the last one
                // applied. For example, if the stored id is Guid.Empty and the alarm now has an
                // icon, the result is true.
                if ((update.EntityGuid == m_entityId) && (update.EntityType == EntityType.Alarm))
                {
                    if (m_boAlarm != null)
                    {
                        if(m_boAlarm.CustomIcon != m_customIconId)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Update the entity associated with this graphic element
        /// </summary>
        public override void Update(EventUpdateData updateData)
        {
            base.Update(updateData);

            if (m_boAlarm == null)
            {
                return;
            }

            Action updateImage = delegate
            {
                // Checked again inside the delegate because it runs later on the dispatcher.
                if (m_boAlarm != null)
                {
                    m_customIconId = m_boAlarm.CustomIcon;
                   
                    // Guid.Empty means no custom icon, and the Icon is then cleared instead of
                    // loaded.
                    if(m_customIconId != Guid.Empty)
                    {
                        Icon = EntityImage.GetLargeImage(Proxy, m_entityId, false, false, m_customIconId);
                    }
                    else
                    {
                        Icon = null;
                    }
                }
            };
            // BeginInvoke queues the work, so Update returns before the icon has changed.
            Dispatcher.BeginInvoke(updateImage);
        }


        public override bool SupportsEvent(FieldsCollection fields)
        {
            if (fields == null || Proxy == null)
            {
                return false;
            }

            bool bHandled = false;
            Guid alarmId = fields.GetValueOrDefault<Guid>("AlarmGuid");
            // The event is handled only when the alarm id from the fields resolves to an entity,
            // the item is hosted, and the id equals this item's EntityId. The new state is then
            // copied and may start acknowledgement cleanup.
            if (Proxy.EntityManager.GetEntity<IBOAlarm>(alarmId) != null)
            {
                if (MapHost != null && EntityId == alarmId)
                {
                    State = fields.GetValueOrDefault<AlarmState>("AlarmState");
                    bHandled = true;
                }
            }

            return bHandled;
        }

        protected override Platform.Interfaces.Maps.IMapObject CreateMapObject()
        {
            return new Maps.MapObjects.MOAlarm();
        }

        protected override void OnEntityIdChanged()
        {
            base.OnEntityIdChanged();

            // While the host is monitoring, binding a new entity resets the state to Normal,
            // removes any notification for this item, and asks monitoring to rebuild its alarm
            // notifications.
            if (MapHost != null && MapHost.IsMonitoring && MapHost.Monitoring != null)
            {
                State = AlarmState.Normal;

                if (MapHost.HasNotification(this))
                {
                    MapHost.HideNotification(this);
                }

                MapHost.Monitoring.UpdateAlarmsNotifications();
            }
        }


        #endregion

        protected override bool Display()
        {
            // An active alarm is opened for display, and any other state goes to the acknowledge
            // handling.
            if (State == AlarmState.Active)
                return AlarmSupportHelper.DisplayActiveAlarm(Workspace, EntityId);

            // Alarm acknowledge/Re-acknowledge feature.
            // We assume that the alarm can only be acked by its lower priority.
            return AlarmSupportHelper.HandleAlarmSingleClick(this, Workspace, EntityId, State);
        }

        protected override bool DisplayOnSpecificMonitor(int monitorId, bool allowRemoteMonitor = false)
        {
            // For an active alarm, the display targets the given monitor only in a multi-monitor
            // workspace. That branch still ends at return false.
            if (MapHost != null && Workspace != null && State == AlarmState.Active)
            {
                if (Workspace.IsMultipleMonitor)
                {
                    AlarmSupportHelper.DisplayActiveAlarmOnSpecificMonitor(Workspace, EntityId, monitorId);
                }
                else
                {
                    AlarmSupportHelper.DisplayActiveAlarm(Workspace, EntityId);
                }
            }
            else if (State != AlarmState.Active)
            {
                // A non-active alarm returns the result of the acknowledge handling.
                return AlarmSupportHelper.HandleAlarmSingleClick(this, Workspace, EntityId, State);
            }

            return false;
        }


        protected override bool HandleSingleClick()
        {
            bool handled = false;

            // In locate-me mode, or without a host, nothing is selected and the click stays
            // unhandled.
            if (MapHost != null && !MapHost.IsLocateMeMode)
            {
                // The item is selected before the configured action runs, so every action branch
                // starts from a selected item.
                MapHost.SelectItem(this, true);

                var mapEntityActionType = GetEntityAction("MapEntityActionOnSelection");

                if (mapEntityActionType != null)
                {
                    switch (mapEntityActionType)
                    {
                        case MapEntityAction.DoNothing:
                            // Even with DoNothing, the click still goes through the acknowledge
                            // handling.
                            return AlarmSupportHelper.HandleAlarmSingleClick(this, Workspace, EntityId, State);
                        case MapEntityAction.DisplayBestVideoSource:
                            return SingleSelection();
                        case MapEntityAction.DisplayOnMonitor:
                            int monitorId = GetEntityActionMonitorId("MapEntityActionMonitorIdOnSelection");

                            // A monitor id of 0 or a single-monitor workspace uses the plain
                            // Display path.
                            if (monitorId == 0 || !Workspace.IsMultipleMonitor)
                                return Display();

                            return DisplayOnSpecificMonitor(monitorId);
                    }
                }

                // Alarm acknowledge/Re-acknowledge feature.
                // We assume that the alarm can only be acked by its lower priority.
                handled = AlarmSupportHelper.HandleAlarmSingleClick(this, Workspace, EntityId, State);
            }

            return handled;
        }

        #region Private Methods

        private void OnStateChanged()
        {
            // Only Acknowledged starts cleanup. Every other state leaves the tile, notification
            // and selection as they are.
            if (State == AlarmState.Acknowledged)
            {
                HideTile(false);
                HideNotification();
                IsSelected = false;
            }
        }

        #endregion
    }
}
