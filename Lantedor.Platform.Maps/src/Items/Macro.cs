using Lantedor.Directory.Proxy;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Macro;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Lantedor.Platform.Maps.Items
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
    /// <summary>
    /// The map item which represents a macro.
    /// </summary>
    [MapLayer("{E337F8DF-9C89-4295-950C-FDBB09E38983}", 2035, 1000)]
    [FeatureAvailability("AFF08AA3-37F8-45f8-B674-A492C6E05C7B", "39889E92-6622-44E2-B08D-3D7C3FC50D03")]
    public class Macro : EntityMapItem, IContentSupport
    {
        #region Brushes & Colors

        /// <summary>
        /// Identifies the macro execution context DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty ExecutionContextProperty = DependencyProperty.Register(
            "ExecutionContext",
            typeof(string),
            typeof(Macro),
            new PropertyMetadata(null, OnExecutionContextPropertyChanged));

        /// <summary>
        /// Identifies the macro use execution context DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty UseExecutionContextProperty = DependencyProperty.Register(
            "UseExecutionContext",
            typeof(bool),
            typeof(Macro),
            new PropertyMetadata(false, OnUseExecutionContextPropertyChanged));
        #endregion

        #region Member variables

        /// <summary>
        /// The macro tooltip.
        /// </summary>
        private MacroContextPresenter m_macroToolTip;

        /// <summary>
        /// Field that represents the UI for showing execution context notification.
        /// </summary>
        private FrameworkElement m_popupContent;

        /// <summary>
        /// Field that represents the related entity business object.
        /// </summary>
        private IBOMacro m_boMacro;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the execution context for this macro.
        /// </summary>
        /// <value>
        /// The execution context.
        /// </value>
        public string ExecutionContext
        {
            get { return (string)GetValue(ExecutionContextProperty); }
            set { SetValue(ExecutionContextProperty, value); }
        }

        #endregion

        #region Public Overrides

        /// <summary>
        /// Gets the layer ID
        /// </summary>
        /// <value>The layer ID.</value>
        public override Guid LayerId => new Guid("{E337F8DF-9C89-4295-950C-FDBB09E38983}");

        /// <summary>
        /// Gets the supported entity types, in the same order as the actions array.
        /// </summary>
        /// <value>The list of entity types.</value>
        public override IList<EntityType> SupportedEntityTypes => new List<EntityType>() { EntityType.Macro };

        /// <summary>
        /// Gets the entity type GUID
        /// </summary>
        /// <value>The entity type.</value>
        public override Guid Type => EntityTypeId.Macro;

        /// <summary>
        /// Gets or sets a value indicating whether to use execution context.
        /// </summary>
        /// <value>
        /// <c>true</c> if use execution context; otherwise, <c>false</c>.
        /// </value>
        public bool UseExecutionContext
        {
            get { return (bool)GetValue(UseExecutionContextProperty); }
            set { SetValue(UseExecutionContextProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this map item supports and has hide events or not.
        /// This is used while showing or hiding the map notification.
        /// </summary>
        protected override bool SupportHideEvents
        {
            get
            {
                // Always false: this item has no hide events.
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Static constructor
        /// </summary>
        static Macro()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Macro), new FrameworkPropertyMetadata(typeof(Macro)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Macro"/> class.
        /// </summary>
        public Macro() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Macro"/> class.
        /// </summary>
        /// <param name="entityId">The entity id.</param>
        public Macro(Guid entityId) : base(entityId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Macro"/> class.
        /// </summary>
        /// <param name="macro">The macro.</param>
        public Macro(MOMacro macro) : base(macro)
        {
            // With a null map object, ExecutionContext and UseExecutionContext keep their defaults
            // of null and false.
            if (macro != null)
            {
                ExecutionContext = macro.ExecutionContext;
                UseExecutionContext = macro.UseExecutionContext;
            }
        }

        /// <summary>
        /// Called when the control template is applied to this element.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Set the default image only when no icon is set yet, so a custom icon applied earlier
            // is not overwritten when the template is reapplied.
            if (Icon == null)
            {
                Icon = Template?.Resources["MacroImage"] as System.Windows.Media.Imaging.BitmapSource;
            }

            EllipseSelection = Template?.FindName("PART_Ellipse", this) as Ellipse;
            // A new tooltip presenter is created each time the template is applied. RefreshToolTip
            // fills it right away, because changes to ExecutionContext or UseExecutionContext made
            // before this point had no presenter to update.
            m_macroToolTip = new MacroContextPresenter(this.Proxy, EntityId);
            ToolTip = m_macroToolTip;
            RefreshToolTip();
        }

        /// <summary>
        /// Initializes for the object with the specified workspace and map item layers.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="mapInstance">The map item layers.</param>
        public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);
            if (workspace != null)
            {
                // If no workspace is given, m_boMacro stays null. IsUpdateRequired, Update and
                // EnsureContentBuilt then skip their macro-specific work.
                m_boMacro = workspace.Proxy.EntityManager.GetEntity<IBOMacro>(EntityId);
            }
        }

        /// <summary>
        /// Determines whether the item requires an update after the specified event.
        /// </summary>
        /// <param name="update">The even information.</param>
        /// <returns>
        ///   <c>true</c> if the update is required; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsUpdateRequired(Lantedor.Synergis.Routables.Events.EventUpdateData update)
        {
            if (base.IsUpdateRequired(update))
            {
                return true;
            }

            // Report an update when the business object's custom icon differs from the last one
            // applied. m_customIconId only changes inside the action Update queues on the
            // dispatcher, so this check keeps returning true until that action has run.
            if (update.EntityGuid == m_entityId && update.EntityType == EntityType.Macro
                && m_boMacro != null && m_boMacro.CustomIcon != m_customIconId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Updates the item with the specified update data.
        /// </summary>
        /// <param name="updateData">The update data.</param>
        public override void Update(Lantedor.Synergis.Routables.Events.EventUpdateData updateData)
        {
            base.Update(updateData);

            if (m_boMacro == null)
            {
                return;
            }

            // Icon and Template are UI properties, so the icon swap is queued on the element's
            // dispatcher rather than done on the caller's thread.
            Action updateAction = () =>
            {
                // Enter the dispatcher
                if (m_boMacro != null)
                {
                    this.m_customIconId = m_boMacro.CustomIcon;
                    // Guid.Empty means no custom icon, so the template's default MacroImage is
                    // restored instead.
                    if (m_customIconId != Guid.Empty)
                    {
                        this.Icon = EntityImage.GetLargeImage(this.Proxy, m_entityId, false, false, m_customIconId);
                    }
                    else
                    {
                        Icon = Template?.Resources["MacroImage"] as System.Windows.Media.Imaging.BitmapSource;
                    }
                }
            };

            this.Dispatcher.BeginInvoke(updateAction);
        }

        /// <summary>
        /// Allocates a new or and existing map object reference specific to the map item type.
        /// Called by the ToMapObject(). This can be overridden by derived classes.
        /// </summary>
        /// <returns>A valid IMapObject reference of the correct type or null on failure.</returns>
        protected override IMapObject CreateMapObject()
        {
            return new MOMacro();
        }

        /// <summary>
        /// Build a content UI based on the given tooltip objects.
        /// </summary>
        private void EnsureContentBuilt()
        {
            // Execution context content
            if (m_popupContent == null && !IsInDesignerMode && Proxy != null && m_boMacro != null)
            {
                // Both feature checks and the ExecuteMacros privilege must pass. If any fails,
                // m_popupContent stays null, so no play button is shown and OpenTile does not skip
                // the open action. Because the field is still null, the checks run again on the
                // next call.
                if (FeatureAvailabilityManager.Instance.IsAvailable("39889E92-6622-44E2-B08D-3D7C3FC50D03"))
                {
                    if (FeatureAvailabilityManager.Instance.IsAvailable("AFF08AA3-37F8-45f8-B674-A492C6E05C7B"))
                    {
                        if (m_boMacro.UserHasEntityPrivilege(Proxy.CurrentUserGuid, Privilege.ExecuteMacros).IsGranted)
                        {
                            // Create play button on hover
                            Button button = new Button();
                            button.Content = new Image() { Source = ImageProvider.GetImageSource(Images.MediumImage.Play) };
                            button.Style = Application.Current.FindResource("FlatButton") as Style;
                            button.Background = Application.Current.FindResource("DefaultTaskBackground") as SolidColorBrush;
                            button.Click += OnPlayButtonClicked;
                            // The button is built once and cached. Later calls reuse it without
                            // checking the privilege or the features again.
                            m_popupContent = button;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Show notification
        /// </summary>
        public void ShowContent()
        {
            if (MapHost != null)
            {
                // Ensure content is built
                EnsureContentBuilt();

                // Show popup
                if (m_popupContent != null)
                {
                    MapHost.DisplayContent(this, m_popupContent);
                }
            }
        }

        /// <summary>
        /// Fills the map object.
        /// </summary>
        /// <param name="obj">The MapObject.</param>
        protected override void FillMapObject(IMapObject obj)
        {
            base.FillMapObject(obj);

            // Fill map object
            MOMacro macro = obj as MOMacro;
            if (macro != null)
            {
                // Copies both values so the map object carries the same context the tooltip and
                // play button use.
                macro.ExecutionContext = ExecutionContext;
                macro.UseExecutionContext = UseExecutionContext;
            }
        }

        /// <summary>
        /// Inform the view that a single click has been received
        /// </summary>
        /// <returns><c>true</c> if the single click has been handled; <c>false</c> otherwise.</returns>
        protected override bool HandleSingleClick()
        {
            // Select this item
            if (this.MapHost != null)
            {
                // Selecting the item here is what lets OpenTile later find IsSelected set and show
                // the play button. Without a MapHost the click is reported as unhandled.
                this.MapHost.SelectItem(this, true);
                return base.HandleSingleClick();
            }

            return false;
        }

        /// <summary>
        /// Called when the tile is about to be maximized.
        /// </summary>
        /// <returns>
        /// True to skip the 'open' action. False to perform the 'open' action. The default implementation is to maximize the media player.
        /// </returns>
        protected override bool OpenTile()
        {
            // Without a workspace, return false so the default open action is performed.
            if (Workspace == null)
            {
                return false;
            }

            // true skips the default open action. It stays false when there is no MapHost, or when
            // the item is selected but no popup content could be built.
            bool skipOpen = false;

            if (MapHost != null)
            {
                // Toggle popup
                if (IsSelected)
                {
                    // Ensure content is built
                    EnsureContentBuilt();

                    // Show popup
                    if (m_popupContent != null)
                    {
                        MapHost.DisplayContent(this, m_popupContent);
                        skipOpen = true;
                    }
                }
                else
                {
                    // When the item is not selected, the popup is hidden and the open action is
                    // still skipped.
                    MapHost.HideNotification(this);
                    skipOpen = true;
                }
            }

            return skipOpen;
        }

        /// <summary>
        /// Called when the underlying data has been invalidated.
        /// </summary>
        /// <param name="flags">The flags indicating what has been changed.</param>
        /// <param name="isLocalUpdate">True if this was created locally, otherwise false if it was updated from the server.</param>
        protected override void OnInvalidated(MapObjectValidFlags flags, bool isLocalUpdate)
        {
            base.OnInvalidated(flags, isLocalUpdate);

            // Update member variables before refresh tooltip
            if (MapObject is MOMacro)
            {
                MOMacro macro = MapObject as MOMacro;
                UseExecutionContext = macro.UseExecutionContext;
                // A null context coming from the map object is ignored, so the current value is
                // kept. UseExecutionContext, by contrast, is always copied across.
                if (macro.ExecutionContext != null && !macro.ExecutionContext.Equals(ExecutionContext))
                {
                    ExecutionContext = macro.ExecutionContext;
                }
            }
        }

        /// <summary>
        /// Refreshes the tooltip.
        /// </summary>
        private void RefreshToolTip()
        {
            // The presenter is null until OnApplyTemplate has run, so property changes made before
            // then do nothing here.
            if (m_macroToolTip != null)
            {
                m_macroToolTip.DisplayData(UseExecutionContext, ExecutionContext);
            }
        }

        /// <summary>
        /// Show the related tile.
        /// </summary>
        /// <returns><c>true</c> if successful;<c>false</c> otherwise.</returns>
        protected override bool Display()
        {
            // Display and DisplayOnSpecificMonitor both share the popup toggle in OpenTile.
            return OpenTile();
        }

        /// <summary>
        /// Show the related tile in the monitor.
        /// </summary>
        /// <param name="monitorId">The monitor id.</param>
        /// <param name="allowRemoteMonitor">allow display on remote monitors</param>
        /// <returns><c>true</c> if successful;<c>false</c> otherwise.</returns>
        protected override bool DisplayOnSpecificMonitor(int monitorId, bool allowRemoteMonitor = false)
        {
            // The monitor arguments play no part; the result is the same as Display.
            return OpenTile();
        }

        /// <summary>
        /// Called when [execution context property changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnExecutionContextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Macro macro = d as Macro;
            if (macro != null)
            {
                // Tooltip refresh after the context text changes; it has no effect until the
                // template is applied.
                macro.RefreshToolTip();
            }
        }

        /// <summary>
        /// Executes the macro.
        /// </summary>
        private void OnPlayButtonClicked(object sender, RoutedEventArgs e)
        {
            // Hide the popup and reselect the item before the macro is launched.
            HideNotification();
            HandleSingleClick();

            //Ask the proxy to execute the macro.
            if (Proxy is TDSProxy)
            {
                // This block runs only when Proxy is a TDSProxy; the cast used for the workpage
                // execution depends on that check.
                Guid macroGuid = EntityId;
                // The macro must still resolve through the entity manager; otherwise nothing is
                // executed.
                if (Proxy.EntityManager.GetEntity<IBOMacro>(macroGuid) != null)
                {
                    bool macroLaunched = false;

                    // The serialized context is used only when it is present and
                    // UseExecutionContext is true. If it deserializes to null, macroLaunched stays
                    // false and the regular execution below runs instead.
                    if (ExecutionContext != null && UseExecutionContext)
                    {
                        //Launches workpage macro as serialized if an execution context exists.  The latter
                        //scenario would happen if a macro is initiated from a contextual sticker.

                        var context = MacroExecutionContextXml.Deserialize(ExecutionContext);
                        if (context != null)
                        {
                            ((TDSProxy)Proxy).WFMacro.BeginExecuteMacro(macroGuid, context);
                            macroLaunched = true;
                        }
                    }

                    //Launches a regular macro.
                    if (!macroLaunched)
                    {
                        // This path runs when no context exists, when context use is off, or when
                        // deserialization produced nothing.
                        Proxy.MacroManager.BeginExecuteMacro(macroGuid);
                    }
                }
            }
        }

        /// <summary>
        /// Called when [use execution context property changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnUseExecutionContextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Macro macro = d as Macro;
            if (macro != null)
            {
                // Tooltip refresh after the context flag changes; it has no effect until the
                // template is applied.
                macro.RefreshToolTip();
            }
        }
    }
}
