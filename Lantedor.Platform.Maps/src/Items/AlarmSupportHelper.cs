/*
 * Looks up active alarms through the workspace's alarm service, turns them into tile content with
 * the tile builder service, and shows that content on a page, on a given monitor, or in a map
 * host. HandleAlarmSingleClick sends each click on a map item through one of two paths. An active
 * alarm gets its tile shown. An inactive alarm gets a trigger-alarm button popup, as long as the
 * user has the TriggerAlarm privilege and the alarm is not in maintenance. That button is one
 * static control shared by every map item. Each build rebinds its DataContext, and OnTriggerAlarm
 * reads that DataContext to start triggering the alarm.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Alarms;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Workspace;

namespace Lantedor.Platform.Maps.Items
{
    using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
    public static class AlarmSupportHelper
    {
        /// <summary>
        /// One button shared by all map items and clicks; created lazily, discarded when the
        /// privilege is missing, and rebound on every build, so a click acts on whichever item
        /// built it last.
        /// </summary>
        private static FrameworkElement m_popupContent;

        /// <summary>
        /// Displays the active alarm.
        /// </summary>
        /// <returns>True if the content was displayed; false otherwise</returns>
        /// <param name="alarmId">Identifier for the alarm.</param>
        /// <param name="workspace">Workspace</param>
        internal static bool DisplayActiveAlarm(IWorkspace workspace, Guid alarmId)
        {
            // If any service is missing, the alarm is not found, or the group is null, the method
            // falls through to return false and nothing is displayed.
            var tileBuilderService = ((Workspace.IWorkspace)workspace).Services.Get<Lantedor.Synergis.Common.Interfaces.Services.ITileContentBuilderService>();
            if (tileBuilderService != null)
            {
                // Matches on UniqueId only, so when several instances of one alarm are active, the
                // first in ActiveAlarms is used; a missing alarm service yields a null alarm
                // through the null-conditional.
                var alarm = ((Workspace.IWorkspace)workspace).Services.Get<Lantedor.Epsilon.Common.Interfaces.Alarms.IAlarmService>()?
                    .ActiveAlarms.FirstOrDefault(a => a.UniqueId == alarmId);

                if (alarm != null)
                {
                    // The alarm's fields are built into content of the Alarm content type.
                    var group = tileBuilderService.Build(alarm.ToFields(), Lantedor.Synergis.Common.Interfaces.Services.ContentTypes.Alarm);

                    if (group != null)
                    {
                        var pageService = ((Workspace.IWorkspace)workspace).Services.Get<Lantedor.Synergis.Common.Interfaces.Services.IPageService>();
                        if (pageService != null)
                        {
                            pageService.DisplayContent(group, true);
                            return true; // if the content was displayed
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Displays the active alarm, inject into a specific monitor
        /// </summary>
        /// <returns>True if the content was displayed on the desired monitor; false otherwise</returns>
        /// <param name="alarmId">Identifier for the alarm.</param>
        /// <param name="workspace">Workspace</param>
        /// <param name="monitorId">Monitor Id</param>
        internal static bool DisplayActiveAlarmOnSpecificMonitor(IWorkspace workspace, Guid alarmId, int monitorId)
        {
            var tileBuilderService = ((Workspace.IWorkspace)workspace).Services.Get<Lantedor.Synergis.Common.Interfaces.Services.ITileContentBuilderService>();
            if (tileBuilderService != null)
            {
                var alarm = ((Workspace.IWorkspace)workspace).Services.Get<Lantedor.Epsilon.Common.Interfaces.Alarms.IAlarmService>()?
                    .ActiveAlarms.FirstOrDefault(a => a.UniqueId == alarmId);

                if (alarm != null)
                {
                    var group = tileBuilderService.Build(alarm.ToFields(), Lantedor.Synergis.Common.Interfaces.Services.ContentTypes.Alarm);

                    if (group != null)
                    {
                        var pageService = ((Workspace.IWorkspace)workspace).Services.Get<Lantedor.Synergis.Common.Interfaces.Services.IPageService>();
                        if (pageService != null)
                        {
                            // Follows the same path as DisplayActiveAlarm; only this call differs,
                            // passing monitorId and extra flags to the page service.
                            pageService.DisplayContent(group, true, false, monitorId, false);
                            return true; // if the content was displayed
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether the specified alarm has the current user as recipient.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="alarmId">The alarm unique ID.</param>
        internal static bool IsRecipient(IWorkspace workspace, Guid alarmId)
        {
            // A null workspace or proxy returns false instead of throwing.
            if (workspace == null || workspace.Proxy == null)
                return false;

            bool isRecipient = false;

            var boAlarm = workspace.Proxy.EntityManager.GetEntity<IBOAlarm>(alarmId);
            var boUser = workspace.Proxy.EntityManager.GetEntity<IBOUser>(workspace.Proxy.CurrentUserGuid);
            if (boAlarm != null && boUser != null)
            {
                // True when a recipient's User equals the current user's guid or one of the user's
                // parent guids; a missing alarm or user entity leaves the result false.
                isRecipient = boAlarm.Recipients.Find(x => x.User == boUser.EntityGuid || x.User == (boUser.Parents.FirstOrDefault(y => y == x.User))) != null;
            }

            return isRecipient;
        }

        /// <summary>
        ///     Handles the alarm single click.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="workspace">The workspace.</param>
        /// <param name="alarmId">The alarm unique identifier.</param>
        /// <param name="alarmState">State of the alarm.</param>
        /// <param name="alarmInstanceId">Id of instance within alarm service. An alarm can have multiple instance, this identifies it within the service.</param>
        public static bool HandleAlarmSingleClick(MapItem view, IWorkspace workspace, Guid alarmId, AlarmState alarmState, int alarmInstanceId = -1)
        {
            //if the click is render not by the map host it does not make sense to continue.
            if (view?.MapHost == null)
                return false;
            // Work is queued at SystemIdle priority, so the method returns true as soon as a map
            // host exists; IsSelected is read when the queued action runs, not at click time.
            view.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Active alarms show tile content; any other state goes to the trigger popup.
                if (alarmState.IsActive())
                {
                    if (view.IsSelected)
                    {
                        // A null group leaves the tile as it was.
                        var group = GetTileAlarmContent(workspace, alarmId, alarmInstanceId);
                        if (group != null)
                        {
                            view.MapHost?.DisplayTile(view, group);
                        }
                    }
                    else
                    {
                        view.MapHost?.HideTile(view);
                    }
                }
                else
                {
                    if (view.IsSelected)
                    {
                        // An alarm in maintenance gets no popup; any existing button stays in the
                        // field but is not displayed.
                        if (!AlarmIsInMaintenanceMode(alarmId, workspace))
                        {
                            // This call can set the shared button to null when the privilege is
                            // missing, hence the null check before displaying it.
                            BuildPopupContentIfNotExist(view, alarmId, workspace, alarmState);
                            if (m_popupContent != null)
                                view.MapHost?.DisplayContent(view, m_popupContent);
                        }
                    }
                    else
                    {
                        // Deselecting an inactive alarm hides its popup notification.
                        view.MapHost?.HideNotification(view);
                    }
                }
            }), System.Windows.Threading.DispatcherPriority.SystemIdle);
            return true;
        }

        /// <summary>
        /// This is a helper method to construct the content of a tile.
        /// </summary>
        /// <param name="workspace">The Sentinel Workspace.</param>
        /// <param name="alarmId">The unique alarm id.</param>
        /// <param name="alarmInstanceId">Id of instance within alarm service. An alarm can have multiple instance, this identifies it within the service.</param>
        /// <returns>The alarm view content.</returns>
        public static Lantedor.Synergis.Common.Interfaces.Tiles.ITileContentGroup GetTileAlarmContent(IWorkspace workspace, Guid alarmId, int alarmInstanceId = -1)
        {
            // Returns null at the first missing service, unmatched alarm or failed cast.
            var tileBuilderService = ((Workspace.IWorkspace)workspace).Services.Get<Lantedor.Synergis.Common.Interfaces.Services.ITileContentBuilderService>();
            if (tileBuilderService != null)
            {
                var alarmService = ((Workspace.IWorkspace)workspace).Services.Get<IAlarmService>();
                if (alarmService != null)
                {
                    AlarmItem alarm = null;
                    // The default of -1 skips the instance lookup; with alarmInstanceId 5 and no
                    // active instance 5, the lookup falls back to the first alarm matching
                    // alarmId.
                    if (alarmInstanceId > -1)
                    {
                        alarm = alarmService.ActiveAlarms.FirstOrDefault(a => a.Id == alarmInstanceId);
                    }
                    if(alarm == null)
                    {
                        alarm = alarmService.ActiveAlarms.FirstOrDefault(a => a.UniqueId == alarmId);
                    }

                    if (alarm != null)
                    {
                        // The as cast turns a result of any other type into null.
                        var group = tileBuilderService.Build(alarm.ToFields(), Lantedor.Synergis.Common.Interfaces.Services.ContentTypes.Alarm) as ITileContentGroup;

                        if (group != null)
                        {
                            return group;
                        }
                    }
                }
            }
            return null;
        }

        private static bool AlarmIsInMaintenanceMode(Guid alarmId, IWorkspace workspace)
        {
            if (workspace == null)
            {
                return false;
            }
            // Looks up the alarm as a general entity; a missing entity or Maintenance gives null,
            // and comparing with true turns that into false.
            var alarm = workspace.Proxy.EntityManager.GetEntity<IBOEntity>(alarmId);
            return alarm?.Maintenance?.IsEnabled == true;
        }

        private static void BuildPopupContentIfNotExist(MapItem view, Guid alarm, IWorkspace workspace, AlarmState state)
        {
            //Alarm Trigger Content
            if (!workspace.Privileges.HasPrivilege(alarm, Privilege.TriggerAlarm))
            {
                // Without the privilege, the handler is detached and the shared button dropped, so
                // a later call with the privilege builds a new one.
                if (m_popupContent is System.Windows.Controls.Button button)
                {
                    button.Click -= OnTriggerAlarm;
                }
                m_popupContent = null;
                return;
            }

            // An existing button is reused without rechecking the state; the state only matters
            // when the button is first created.
            if (m_popupContent == null)
            {
                // For example, an alarm in state Idle or Reminding can create the button; other
                // states create nothing and leave the field null.
                if (state == AlarmState.Idle || state == AlarmState.Reminding)
                {
                    // Creation also depends on this feature flag; when the flag is off, no popup
                    // content exists.
                    if (Lantedor.Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager.Instance.IsAvailable("39889E92-6622-44E2-B08D-3D7C3FC50D03"))
                    {
                        var btn = new System.Windows.Controls.Button
                        {
                            Content = new System.Windows.Controls.Image
                            {
                                Source = Lantedor.Sentinel.Resources.ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.MediumImage.TriggerAlarm)
                            },
                            ToolTip = Lantedor.Sentinel.Resources.TLanguage.GetString(362),
                            Style = System.Windows.Application.Current.FindResource("FlatButton") as System.Windows.Style
                        };
                        // The handler is attached once per created button; the matching removal
                        // happens when the privilege check fails.
                        btn.Click += OnTriggerAlarm;
                        m_popupContent = btn;
                    }
                }
            }
            // Rebinding here points the shared button at the current proxy, view and alarm, which
            // is the only data OnTriggerAlarm uses.
            if (m_popupContent != null)
                m_popupContent.DataContext = new TriggerPopupData(workspace.Proxy, view, alarm);
        }

        /// <summary>
        /// Bundle of proxy, map item and alarm guid, set as the button's DataContext and read back
        /// by OnTriggerAlarm.
        /// </summary>
        internal class TriggerPopupData
        {
            public Guid Alarm { get; }

            public MapItem View { get; }

            public IDatastoreProxy Proxy { get; }

            public TriggerPopupData(IDatastoreProxy proxy, MapItem view, Guid alarm)
            {
                Proxy = proxy;
                Alarm = alarm;
                View = view;
            }
        }

        private static void OnTriggerAlarm(object sender, EventArgs e)
        {
            // Ignores senders that are not a Button or whose DataContext is not a
            // TriggerPopupData.
            if (!((sender as System.Windows.Controls.Button)?.DataContext is TriggerPopupData popup))
                return;

            // The popup is hidden before the alarm manager or entity is checked, so it closes even
            // when no trigger follows.
            popup.View.HideNotification();

            // Triggers only when an alarm manager exists and the alarm entity can still be found.
            if (popup.Proxy?.AlarmManager != null
                && popup.Proxy.EntityManager.GetEntity<IBOEntity>(popup.Alarm) != null)
            {
                int dummy = 0;
                // Triggers as the current user with no dynamic content, using the map item's
                // latitude and longitude; the ref value is not read afterwards.
                popup.Proxy.AlarmManager.BeginTriggerAlarm(popup.Alarm, popup.Proxy.CurrentUserGuid, (DynamicContent)null, popup.View.Latitude, popup.View.Longitude, ref dummy);
            }
        }
    }
}
