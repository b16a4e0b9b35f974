/*
 * Places an action plan entity on the map as an item of its own layer. Initialize fetches the
 * plan's business object. IsUpdateRequired compares the plan's custom icon and trigger type with
 * the cached values, and Update refreshes the cached trigger type and the icon. A click first
 * selects the item, then goes through the base handling. OpenTile shows a play button only for a
 * selected, running plan that has a definition and that the current user may run; the button sends
 * an execute-action-plan action through the event manager.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Common.Enumerations;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    /// <summary>
    /// The layer GUID here must match the one returned by LayerId.
    /// </summary>
    [MapLayer("{B2BE8FF3-A7DE-475B-A428-CC15FD88411C}", 17703, 0xa8c)]
    [FeatureAvailability(new[] { "9306D5EF-4D9B-4793-AE34-14DDEE308286" })]
    public class ActionPlan : EntityMapItem
    {
        // Stays null when Initialize received no workspace. IsUpdateRequired, Update,
        // EnsureContentBuilt and OpenTile then skip all plan-specific work.
        private IBOActionPlan m_boActionPlan;
        // Last trigger type recorded by Update. While it is still null, a non-null trigger type on
        // the plan counts as a change in IsUpdateRequired.
        private ActionPlanTriggerType? m_triggerType;
        private FrameworkElement m_popupContent;
        
        public override Guid LayerId => new Guid("{B2BE8FF3-A7DE-475B-A428-CC15FD88411C}");
        public override Guid Type => EntityTypeId.ActionPlan;

        // Creates a new list on every read.
        public override IList<EntityType> SupportedEntityTypes => new List<EntityType>() { EntityType.ActionPlan };

        static ActionPlan()
        {

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ActionPlan), new FrameworkPropertyMetadata(typeof(ActionPlan)));
        }

        public ActionPlan()
        {
        }

        public ActionPlan(Guid entityId) : base(entityId)
        {
        }

        public ActionPlan(MOActionPlan actionPlan) : base(actionPlan)
        {
        }
        
        public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);
            if (workspace != null)
            {
                // Looks up the business object by the item's EntityId through the workspace's
                // entity manager.
                m_boActionPlan = workspace.Proxy.EntityManager.GetEntity<IBOActionPlan>(EntityId);
            }
        }

        public override bool IsUpdateRequired(EventUpdateData update)
        {
            var isUpdateRequired = base.IsUpdateRequired(update);

            // Only refines a negative answer from the base, and only for ActionPlan updates about
            // this entity. It returns true when either the custom icon or the trigger type differs
            // from the cached value.
            if (!isUpdateRequired && update.EntityGuid == m_entityId && update.EntityType == EntityType.ActionPlan && m_boActionPlan != null)
            {
                if (m_boActionPlan.CustomIcon == m_customIconId && m_boActionPlan.TriggerType == m_triggerType)
                {
                    return false;
                }
                return true;
            }    

            return isUpdateRequired;
        }

        public override void Update(EventUpdateData updateData)
        {
            base.Update(updateData);

            if (m_boActionPlan == null)
            {
                return;
            }

            // Caches the trigger type, so the next IsUpdateRequired treats an unchanged plan as
            // needing no update.
            m_triggerType = m_boActionPlan.TriggerType;

            Action updateIcon = () => { Icon = EntityImage.GetLargeImage(Proxy, m_entityId, false); };
            // BeginInvoke queues the icon assignment on the item's dispatcher and returns
            // immediately, so Icon may still be the old image when Update returns.
            Dispatcher.BeginInvoke(updateIcon);

            // Refresh the custom icon if necessary
            RefreshCustomIcon();
        }

        protected override IMapObject CreateMapObject()
        {
            return new MOActionPlan();
        }

        protected override bool DisplayOnSpecificMonitor(int monitorId, bool allowRemoteMonitor = false)
        {
            // The monitor arguments are ignored; any display request becomes the popup logic in
            // OpenTile.
            return OpenTile();
        }

        private void EnsureContentBuilt()
        {
            // Same lazy, build-once rule as in ActionItem, with the added requirement that the
            // business object was loaded.
            if (m_popupContent == null && !IsInDesignerMode && Proxy != null && m_boActionPlan != null)
            {
                if (FeatureAvailabilityManager.Instance.IsAvailable(new[] { "9306D5EF-4D9B-4793-AE34-14DDEE308286" }))
                {
                    var playButton = new System.Windows.Controls.Button
                    {
                        Content = new System.Windows.Controls.Image
                        {
                            Source = ImageProvider.GetImageSource(Images.MediumImage.Synergis_Video)
                        },
                        Style = Application.Current.FindResource("FlatButton") as Style,
                        Background = Application.Current.FindResource("DefaultTaskBackground") as SolidColorBrush
                    };
                    playButton.Click += OnPlayButtonClicked;

                    m_popupContent = playButton;
                }
            }
        }


        protected override bool HandleSingleClick()
        {
            if (MapHost != null)
            {
                // Selects this item on the host before the base handling runs. Without a host the
                // click is not handled at all.
                MapHost.SelectItem(this, true);
                return base.HandleSingleClick();
            }
            return false;
        }

        protected override bool OpenTile()
        {
            if (Workspace == null)
            {
                return false;
            }

            var handled = false;
            // Reads MapHost once and uses that local copy for every host call below.
            var mapHost = MapHost;
            if (mapHost != null)
            {
                // Every listed condition must hold to show the button. If any fails (for example,
                // the plan is selected but not running), the notification is hidden and the click
                // still counts as handled.
                if (IsSelected && m_boActionPlan != null && m_boActionPlan.Running && !String.IsNullOrWhiteSpace(m_boActionPlan.ActionPlanDefinition) && 
                    Proxy.SecurityManager.IsPrivilegeGranted(Privilege.RunActionPlan, Proxy.CurrentUserGuid, m_boActionPlan.EntityGuid))
                {
                    EnsureContentBuilt();
                    if (m_popupContent != null)
                    {
                        mapHost.DisplayContent(this, m_popupContent, automaticHide:false);
                        handled = true;
                    }
                }
                else
                {
                    mapHost.HideNotification(this);
                    handled = true;
                }
            }
            return handled;
        }

        private void OnPlayButtonClicked(object sender, RoutedEventArgs e)
        {
            // If the helper returns null, no action is sent.
            var action = ActionHelper.CreateActionExecuteActionPlan(Proxy, m_entityId);
            if (action != null)
            {
                Proxy.EventManager.SendAction(action);
            }
        }
    }
}
