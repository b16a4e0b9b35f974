using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Mapping;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Layers;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Sentinel.Resources;


namespace Lantedor.Platform.Windows.Controls.Configurations
{
    /// <summary>
    /// Interaction logic for SelectPositionDlg.xaml
    /// </summary>
    public partial class SelectPositionDlg
    {
        #region Dependency Properties
        public static readonly DependencyProperty IsLocationSetProperty =
            DependencyProperty.Register(nameof(IsLocationSet), typeof(bool), typeof(SelectPositionDlg), new PropertyMetadata(false));

        #endregion Dependency Properties

        #region Public Properties

        /// <summary>
        /// Bound to the OK button's IsEnabled, so OK can be pressed only once a position exists.
        /// </summary>
        public bool IsLocationSet
        {
            get { return (bool)GetValue(IsLocationSetProperty); }
            set { SetValue(IsLocationSetProperty, value); }
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public LatLngRectangle ViewArea
        {
            get
            {
                // Reads straight from the map, so this reflects the live view rather than any
                // value stored before loading.
                return m_map.ViewArea;
            }
            set
            {
                // Before the map has loaded, the area is kept and applied in OnMapLoaded; setting
                // it directly would have no loaded map to act on.
                if (m_map != null && m_map.IsMapLoaded)
                {
                    m_map.ViewArea = value;
                }
                else
                {
                    m_desiredViewArea = value;
                }
            }
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Built fresh on each read; an empty coordinate here means no position has been chosen.
        /// </summary>
        private Coordinate CurrentCoordinates => new Coordinate(Latitude, Longitude);
        #endregion

        #region Private Data members
        private DropPinLayer m_dropPinLayer;
        private Point m_mousePosition;
        private LatLngRectangle? m_desiredViewArea;
        #endregion

        #region Constructor - Destructor

        public SelectPositionDlg()
        {
            InitializeComponent();
            FlowDirection = TLanguage.CultureFlowDirection;
        }

        /// <summary>
        /// Does what it has to do when disposing.
        /// </summary>
        /// <param name="isDisposing">Should it really dispose anything.</param>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (m_dropPinLayer != null)
                {
                    m_dropPinLayer.Dispose();
                }

                if (m_map != null)
                {
                    // Handlers are removed before the map is disposed so no event reaches this
                    // dialog afterwards.
                    m_map.PreviewMouseLeftButtonDown -= OnMapPreviewMouseLeftDown;
                    m_map.PreviewMouseLeftButtonUp -= OnMapPreviewLeftUp;
                    m_map.MapLoaded -= OnMapLoaded;
                    m_map.Dispose();
                }
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Update coordinates on mouse up.
        /// </summary>
        /// <param name="e">Parameters built by the OS related to the event that initiated the call.</param>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            // Runs on every mouse up in the window, before the map's own handler; that handler
            // refreshes again once it places the pin, so Latitude and Longitude follow the pin.
            RefreshCoordinates();
        }
        #endregion Overrides

        #region Private Methods

        #region UI Handlers

        #region Buttons

        /// <summary>
        /// Called when Cancel button is clicked. Cancel the modifications.
        /// </summary>
        /// <param name="sender">Control calling the procedure.</param>
        /// <param name="e">Parameters built by the OS related to the event that initiated the call.</param>
        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Called when ok button is clicked. Save the modifications and exit.
        /// </summary>
        /// <param name="sender">Control calling the procedure.</param>
        /// <param name="e">Parameters built by the OS related to the event that initiated the call.</param>
        private void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Called when the map is loaded
        /// </summary>
        /// <param name="sender">Control calling the procedure.</param>
        /// <param name="e">Parameters built by the OS related to the event that initiated the call.</param>
        private void OnMapLoaded(object sender, EventArgs e)
        {
            // make sure we get the keyboard event
            m_map.Focus();

            // delayed init
            Action loadAction = () =>
            {
                // MapLoaded can fire more than once, so the layer is created and added only the
                // first time, while the engine binding below is redone on every load.
                if (m_dropPinLayer == null)
                {
                    m_dropPinLayer = new DropPinLayer();
                    m_map.LayersManager.AddLayer(m_dropPinLayer, m_dropPinLayer.Id, m_dropPinLayer.DisplayName);
                    // Latitude and Longitude set before the map loads become the initial pin
                    // position and enable OK at once.
                    if (!CurrentCoordinates.IsEmpty)
                    {
                        m_dropPinLayer.Position = CurrentCoordinates;
                        IsLocationSet = true;
                    }
                }

                // Rebinds the pin layer to the current map engine, which can differ after a
                // reload.
                m_dropPinLayer.ReinitializeMapEngine();
                m_dropPinLayer.Initialize(m_map.MapEngine);

                // A requested view area is used only when no position is set yet; a known position
                // always wins and the map zooms on it.
                if (CurrentCoordinates.IsEmpty && m_desiredViewArea != null)
                {
                    m_map.ViewArea = m_desiredViewArea.Value;
                }
                else
                {
                    ApplyZoom(CurrentCoordinates);
                }

                m_dropPinLayer.IsPinVisible = !CurrentCoordinates.IsEmpty;
            };
            // Queued on the dispatcher so the layer is added after the map has finished its own
            // load handling; running it inline here would act on a map that is not yet ready.
            Dispatcher.BeginInvoke(loadAction);
        }
        #endregion

        #endregion

        /// <summary>
        /// Sets the configured workspace, from the windows detail View
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);

            m_map.Initialize(workspace);

            // Pan tool lets dragging move the map while a short click drops the pin.
            m_map.MapTool = MapToolType.Pan;

            m_map.RepositionOffset = 0;

            m_map.MapLoaded += OnMapLoaded;

            m_map.PreviewMouseLeftButtonDown += OnMapPreviewMouseLeftDown;

            m_map.PreviewMouseLeftButtonUp += OnMapPreviewLeftUp;
        }

        private void OnMapPreviewLeftUp(object sender, MouseButtonEventArgs e)
        {
            if (m_dropPinLayer != null)
            {
                Point mapPosition = e.GetPosition(m_map);
                // A press and release less than 5 pixels apart counts as a click; a longer move is
                // a pan in the Pan tool, and the pin stays where it was.
                if ((mapPosition - m_mousePosition).Length < 5)
                {
                    Coordinate cordinate = m_map.MapEngine.PixelToCoordinate(mapPosition);
                    m_dropPinLayer.Position = cordinate;
                    m_dropPinLayer.IsPinVisible = true;
                    IsLocationSet = true;
                    RefreshCoordinates();
                }
            }
        }

        private void OnMapPreviewMouseLeftDown(object sender, MouseButtonEventArgs e)
        {
            // Remembered in map coordinates so the release can be compared against it.
            m_mousePosition = e.GetPosition(m_map);
        }

        private void ApplyZoom(Coordinate coordinate)
        {
            m_map.ZoomOnCoordinate(coordinate);
        }

        private void RefreshCoordinates()
        {
            // Latitude and Longitude are only updated when the pin holds a valid position
            if (m_dropPinLayer != null)
            {
                Coordinate currentPosition = m_dropPinLayer.Position;
                if (!currentPosition.IsEmpty)
                {
                    Latitude = currentPosition.Latitude;
                    Longitude = currentPosition.Longitude;
                    m_dropPinLayer.IsPinVisible = true;
                }
                else
                {
                    m_dropPinLayer.IsPinVisible = false;
                }
            }

            // Latitude and Longitude keep their last valid values when the pin is empty, so OK
            // stays enabled if a position was ever set.
            IsLocationSet = !CurrentCoordinates.IsEmpty;
        }
        #endregion
    }
}
