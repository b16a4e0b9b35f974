/*
 * Represents a map item holding a list of hot actions, kept in step with an MOAction map object.
 * The list is copied from the map object in the constructor, written back in FillMapObject and
 * re-read after each invalidation. A single click that the base class leaves unhandled goes to
 * OpenTile. When the item is selected, OpenTile lazily builds a play button and shows it as popup
 * content; otherwise it hides the notification. Clicking the play button converts the hot actions
 * into routable actions and hands them to the workspace's IActionService.
 */
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.XmlBusinessObjects.User;
using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Platform.Maps.Items
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    public class ActionItem : MapItem
    {
        /// <summary>
        /// Built at most once by EnsureContentBuilt. It stays null in designer mode, without a
        /// proxy, or when the feature is unavailable, and OpenTile then reports the click as not
        /// handled.
        /// </summary>
        private FrameworkElement m_popupContent;

        /// <summary>
        /// Actions to be performed
        /// </summary>
        public IList<HotAction> Actions { get; set; }

        /// <inheritdoc />
        public override Guid Type => EntityTypeId.Action;
        /// <inheritdoc />
        public override bool SupportsIdentity => false;

        static ActionItem()
        {
            // Makes WPF look up the default template keyed on ActionItem itself rather than on the
            // base item type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ActionItem), new FrameworkPropertyMetadata(typeof(ActionItem)));
        }

        /// <inheritdoc />
        public ActionItem() : base(null, true) { }

        /// <inheritdoc />
        public ActionItem(MOAction action) : base(action, true)
        {
            // ToList gives the item its own list instance, so later additions to Actions do not
            // change the map object's list. A null source list stays null.
            Actions = action.Actions?.ToList();
        }

        /// <inheritdoc />
        protected override IMapObject CreateMapObject()
        {
            // Returns an empty map object; FillMapObject populates it afterwards.
            return new MOAction();
        }

        /// <inheritdoc />
        protected override void FillMapObject(IMapObject obj)
        {
            base.FillMapObject(obj);
            if (obj is MOAction mapObject)
            {
                // Writes a fresh list back, so the map object and the item do not share one list
                // instance.
                mapObject.Actions = Actions?.ToList();
            }
        }

        private void EnsureContentBuilt()
        {
            // Once m_popupContent is set, later calls do nothing, so the button and its Click
            // handler are created only once.
            if (m_popupContent == null && !IsInDesignerMode && Proxy != null)
            {
                if (FeatureAvailabilityManager.Instance.IsAvailable(new[] { "39889E92-6622-44E2-B08D-3D7C3FC50D03" }))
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
                    // Attaches the handler that runs the actions; this is the only entry point to
                    // OnPlayButtonClicked.
                    playButton.Click += OnPlayButtonClicked;

                    m_popupContent = playButton;
                }
            }
        }

        /// <inheritdoc />
        protected override bool HandleSingleClick()
        {
            var handled = base.HandleSingleClick();
            // OpenTile runs only when the base did not handle the click and a host exists. For
            // example, base false with a MapHost gives OpenTile's result; base true gives true
            // without opening anything.
            return !handled && MapHost != null ? OpenTile() : handled;
        }

        /// <inheritdoc />
        protected override void OnInvalidated(MapObjectValidFlags flags, bool isLocalUpdate)
        {
            base.OnInvalidated(flags, isLocalUpdate);
            if (MapObject is MOAction action)
            {
                // Unlike the constructor, no ToList is applied here, so Actions takes whatever the
                // map object's property returns.
                Actions = action?.Actions;
            }
        }

        /// <summary>
        /// Opens a tile if possible
        /// </summary>
        protected bool OpenTile()
        {
            if (Workspace == null)
            {
                return false;
            }

            var handled = false;
            if (MapHost != null)
            {
                // A selected item shows the popup. An unselected item hides the notification and
                // still counts as handled.
                if (IsSelected)
                {
                    EnsureContentBuilt();
                    if (m_popupContent != null)
                    {
                        MapHost.DisplayContent(this, m_popupContent, automaticHide: false);
                        handled = true;
                    }
                }
                else
                {
                    MapHost.HideNotification(this);
                    handled = true;
                }
            }
            return handled;
        }

        private void OnPlayButtonClicked(object sender, RoutedEventArgs e)
        {
            // Hides the popup first, then reruns click handling, which may show or hide content
            // again depending on IsSelected.
            HideNotification();

            HandleSingleClick();

            // Workspace is used without a null check; the button only appears after OpenTile has
            // passed its Workspace check.
            var actionService = Workspace.Services.Get<IActionService>();
            if (actionService != null && Actions != null)
            {
                // Hot actions that HotActionAdapter cannot convert are dropped. For example, three
                // hot actions with one failed conversion launch two actions, and if none convert
                // nothing is launched.
                var actions = new List<Synergis.Routables.Actions.RoutableAction>(Actions.Count);
                foreach (var hotAction in Actions)
                {
                    var action = HotActionAdapter.ToAction(hotAction);
                    if (action != null)
                    {
                        actions.Add(action);
                    }
                }

                if (actions.Any())
                {
                    actionService.LaunchActions(actions);
                }
            }
        }
    }
}
