using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.IntrusionDetection.Common;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Controls;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Platform.Maps.Items
{
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
    /// <summary>
    /// Map item for an intrusion output.
    /// </summary>
    [MapLayerAttribute("{B58EC961-8673-4E09-B86C-E61654B48DAB}", 99, 900)]
    public class IntrusionOutput : Device
    {
        /// <summary>
        /// Resolved lazily through Device and cached after the first non-null lookup.
        /// </summary>
        private IBODevice m_device;
        private IntrusionOutputInfo m_outputContent;

        /// <summary>
        /// Gets or sets the current output state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public OutputState State { get; set; }

        /// <summary>
        /// Gets the device this item is linked.
        /// </summary>
        private IBODevice Device => m_device ?? (m_device = Proxy?.EntityManager?.GetEntity<IBODevice>(m_entityId));

        /// <summary>
        /// Layer guid that this map object is bound to.
        /// </summary>
        public override Guid LayerId
        {
            // Must match the GUID in the MapLayerAttribute on this class.
            get { return new Guid("{B58EC961-8673-4E09-B86C-E61654B48DAB}"); }
        }

        /// <summary>
        /// Gets the supported entity types.
        /// </summary>
        /// <value>The supported entity types.</value>
        public override IList<EntityType> SupportedEntityTypes
        {
            get
            {
                var entityTypes = new EntityTypeCollection();
                // Restricts this item to devices of the intrusion-output subtype.
                entityTypes.Add(EntityType.Device, (byte)DeviceSubType.IntrusionOutput);
                return entityTypes;
            }
        }

        static IntrusionOutput()
        {
            // This makes WPF use the IntrusionOutput style rather than the base Device style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IntrusionOutput), new FrameworkPropertyMetadata(typeof(IntrusionOutput)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionOutput"/> class.
        /// </summary>
        public IntrusionOutput()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionOutput"/> class.
        /// </summary>
        /// <param name="entityId">The entity id.</param>
        public IntrusionOutput(Guid entityId)
            : base(entityId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionOutput"/> class.
        /// </summary>
        /// <param name="device">The device.</param>
        public IntrusionOutput(MODevice device)
            : base(device)
        {
        }

        /// <summary>
        /// Occurs when the mouse moves over the View Item.
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            // Only set a pointing hand cursor if not using the map editor
            if (MapHost != null)
            {
                this.Cursor = Cursors.Hand;
            }
        }

        /// <summary>
        /// This method is called when the instance is initialized.
        /// </summary>
        /// <param name="workspace">A reference to the workspace in which this instance is to be used.</param>
        /// <param name="mapInstance">Map instance.</param>
        public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);
            // The content is built here, but HandleSingleClick calls this again in case it was not
            // built yet.
            EnsureOutputContentBuilt();
        }

        /// <summary>
        /// Applies a new template to the control.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template may have no PART_Ellipse, in which case EllipseSelection is null.
            EllipseSelection = (this.Template?.FindName("PART_Ellipse", this) as Ellipse);
        }

        /// <summary>
        /// This method is called by the EventMonitor to update a view item from a particular event.
        /// </summary>
        /// <param name="updateData">Data to update the view with.</param>
        public override void Update(EventUpdateData updateData)
        {
            base.Update(updateData);

            // Icon work is marshalled to the UI thread. A null Proxy or Device leaves the current
            // icon unchanged.
            Action action = () =>
            {
                if (Proxy == null)
                    return;

                if (Device == null)
                    return;

                m_customIconId = Device.CustomIcon;
                // An empty CustomIcon clears Icon, so the default from the style is used.
                Icon = m_customIconId != Guid.Empty
                    ? EntityImage.GetLargeImage(Proxy, m_entityId, false, false, m_customIconId)
                    : null;

            };
            // This is queued without waiting, so the state updates below can run before the icon
            // is set.
            this.Dispatcher.BeginInvoke(action);

            // Update the internal state
            UpdateState();

            UpdateBackgroundState();

            UpdateStatusPanel();
        }

        /// <summary>
        /// Fills the map object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        protected override void FillMapObject(IMapObject obj)
        {
            base.FillMapObject(obj);

            MODevice deviceObj = obj as MODevice;
            if (deviceObj == null)
            {
                return;
            }

            // Fill the background
            var brush = Background as SolidColorBrush;
            if (brush != null)
            {
                deviceObj.Background = brush.Color;
            }

            // The info panel is refreshed whenever the map object is filled. It stays null in
            // designer mode.
            m_outputContent?.UpdateState(Device);
        }

        /// <summary>
        /// Handles the single click action.
        /// </summary>
        /// <returns></returns>
        protected override bool HandleSingleClick()
        {
            if (MapHost == null)
            {
                return false;
            }

            // Select item
            MapHost.SelectItem(this, true);

            // If selected, display the output content
            if (IsSelected)
            {
                // In designer mode nothing is built, so the click reports false.
                EnsureOutputContentBuilt();

                if (m_outputContent == null)
                    return false;

                MapHost.DisplayContent(this, m_outputContent);

                // State is refreshed after the content is shown so the panel reflects the current
                // device.
                m_outputContent.UpdateState(Device);
            }
            else
            {
                MapHost.HideNotification(this);
            }
            return true;
        }

        private void EnsureOutputContentBuilt()
        {
            // Built at most once per item and reused for later clicks.
            if (m_outputContent != null)
            {
                return;
            }

            if (!IsInDesignerMode)
            {
                m_outputContent = new IntrusionOutputInfo(Workspace, Device, this);
            }
        }
        protected override void UpdateState()
        {
            // Update the status of the item (used);
            base.UpdateState();

            // Update the output content
            Action action = () =>
            {
                // m_outputContent is touched only on the UI thread.
                m_outputContent?.UpdateState(Device);
            };

            // Called from update -> required a dispatcher.
            Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Makes the state visible in designer mode.
        /// </summary>
        private void UpdateStatusPanel()
        {
            // State visibility is forced on only in designer mode, and only for entity-backed map
            // objects.
            if (!(MapObject is MOEntity))
                return;

            if (IsInDesignerMode)
            {
                IsStateVisible = true;
            }
        }
    }
}
