using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Platform;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Dialogs;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using IO = Lantedor.Platform.Interfaces;

namespace Lantedor.Platform.Maps.Controls
{
    using IO = Lantedor.Platform.Interfaces;
    /// <summary>
    /// Interaction logic for MobileUserViewer.xaml
    /// </summary>
    [FeatureAvailability(new[] { "{70D1C2F8-A54E-4F9D-98BC-5CC7FA95B654}", "F2F08CAC-A74A-4BBD-8BEC-8804CE99039E" })]
    public partial class MobileUserViewer : UserControl, IDisposable
    {
        #region Fields

        private const int RefreshRate = 30;

        private Guid m_applicationId;
        private Coordinate m_previousLocation;
        private DispatcherTimer m_refreshTimer;
        private SendMessageAction m_sendMessageAction;
        private SecurityDeskAction m_shareAction;
        private Guid m_userId;
        private MobileUser m_mobileUser;

        private Guid m_cameraId;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the address of the user.
        /// </summary>
        public string Address
        {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this user has a live stream.
        /// </summary>
        public bool HasLiveStream
        {
            get { return (bool)GetValue(HasLiveStreamProperty); }
            set { SetValue(HasLiveStreamProperty, value); }
        }

        /// <summary>
        /// Gets or sets the last update.
        /// </summary>
        public DateTime LastUpdate
        {
            get { return (DateTime)GetValue(LastUpdateProperty); }
            set { SetValue(LastUpdateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the user's picture.
        /// </summary>
        public ImageSource Picture
        {
            get { return (ImageSource)GetValue(PictureProperty); }
            set { SetValue(PictureProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        public string UserName
        {
            get { return (string)GetValue(UserNameProperty); }
            set { SetValue(UserNameProperty, value); }
        }

        private IDatastoreProxy Proxy { get; set; }

        private IWorkspace Workspace { get; set; }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Defines the AddressProperty.
        /// </summary>
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register(nameof(Address), typeof(string), typeof(MobileUserViewer));

        /// <summary>
        /// Defines the HasLiveStreamProperty.
        /// </summary>
        public static readonly DependencyProperty HasLiveStreamProperty = DependencyProperty.Register(nameof(HasLiveStream), typeof(bool), typeof(MobileUserViewer), new PropertyMetadata(false));

        /// <summary>
        /// Defines the LastUpdateProperty.
        /// </summary>
        public static readonly DependencyProperty LastUpdateProperty = DependencyProperty.Register(nameof(LastUpdate), typeof(DateTime), typeof(MobileUserViewer));

        /// <summary>
        /// Defines the PictureProperty.
        /// </summary>
        public static readonly DependencyProperty PictureProperty = DependencyProperty.Register(nameof(Picture), typeof(ImageSource), typeof(MobileUserViewer));

        /// <summary>
        /// Defines the UserNameProperty.
        /// </summary>
        public static readonly DependencyProperty UserNameProperty = DependencyProperty.Register(nameof(UserName), typeof(string), typeof(MobileUserViewer));

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MobileUserViewer"/> class.
        /// </summary>
        public MobileUserViewer()
        {
            InitializeComponent();
        }

        #endregion

        #region IDispose
        /// <summary>
        /// Dispose of any resources including managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">Set to true to dispose of managed and native resources.</param>
        public void Dispose(bool disposing)
        {
            // Deactivate unsubscribes from the proxy before the timer is released, so no event
            // reaches a disposed view.
            if (disposing)
            {
                Deactivate();
                if (m_refreshTimer != null)
                {
                    m_refreshTimer.Tick -= OnRefreshTimerTick;
                    m_refreshTimer = null;
                }
            }
        }
        #endregion
        #region Methods

        #region Event Handlers

        #region Timer

        private void OnRefreshTimerTick(object sender, EventArgs e)
        {
            // LastUpdate is a plain DateTime value that does not change between calls to Update,
            // so the label binding is refreshed by hand each tick to re-run its content formatting
            // against the current time.
            BindingExpression expression = BindingOperations.GetBindingExpression(m_lblLastUpdate, ContentProperty);
            expression?.UpdateTarget();
            UpdateAddress();
        }

        #endregion

        #region ViewLiveStream

        private void OnButtonViewLiveStreamClick(object sender, RoutedEventArgs e)
        {
            // Don't try to build if we have no camera assigned to the user
            if (Workspace != null)
            {
                IO.Maps.IMapHost mapHost = m_mobileUser.MapHost;
                // The mobile application must still exist in the proxy; a stale id from a previous
                // Update opens nothing.
                if (Proxy?.EntityManager.GetEntity<IBOMobileApplication>(m_applicationId) != null)
                {
                    var tileService = Workspace.Services.Get<ITileContentBuilderService>();
                    if (mapHost != null && tileService != null && m_cameraId != Guid.Empty)
                    {
                        var tileGroup = tileService.Build(m_cameraId);
                        if (tileGroup != null)
                        {
                            // The tile is hidden first so that an existing tile for this user is
                            // replaced instead of shown twice.
                            mapHost.HideTile(m_mobileUser, false);
                            mapHost.DisplayTile(m_mobileUser, tileGroup, false);
                        }
                    }
                }
            }
        }

        #endregion

        #region SendMessage

        private void OnButtonSendMessageClick(object sender, RoutedEventArgs e)
        {
            if (m_sendMessageAction == null)
                return;

            string title = TLanguage.GetString(365);
            if (!string.IsNullOrWhiteSpace(UserName))
            {
                // Use the specific username.
                title = string.Format(TLanguage.GetString(14683), UserName);
            }
            using (var dlg = new InputDlg())
            {
                dlg.Initialize(Workspace);
                // Workspace is dereferenced without a check, so this handler requires Initialize
                // to have been called with a workspace.
                dlg.Owner = Workspace.ActiveMonitor.Window;
                dlg.Title = title;
                dlg.LabelText = TLanguage.GetString(4861);
                dlg.ActionText = TLanguage.GetString(9943);  // Send
                dlg.IsCheckboxShown = false;
                bool? result = dlg.ShowDialog();
                if (result == true)
                {
                    // A new action is built per send from the stored recipient; the reused
                    // m_sendMessageAction only carries the recipient and enables the button.
                    var action = ActionHelper.CreateActionSendMessage(Proxy, m_sendMessageAction.Recipient, dlg.InputText, false) as SendMessageAction;
                    var actionService = Workspace?.Services.Get<IActionService>();
                    if (actionService != null && actionService.CanExecute(action))
                        actionService.LaunchAction(action);
                }
            }
        }

        #endregion

        #region Share

        private void OnButtonShareClick(object sender, RoutedEventArgs e)
        {
            if (m_shareAction == null)
                return;

            using (var dlg = new ShareDlg())
            {
                dlg.Initialize(Workspace, m_shareAction.Entities, m_shareAction.Recipients, true);
                dlg.Owner = Workspace.ActiveMonitor.Window;
                dlg.ShowDialog();
            }
        }
        #endregion

        #region IDatastoreProxy

        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            foreach (var update in e.Updates)
            {
                // Only a change to the running state of the user's own camera matters; the first
                // matching update is enough, since UpdateHasLiveStream reads the current state
                // from the proxy rather than from the update.
                if (update.EntityGuid == m_cameraId && update.IsFlagSet(ValidFlags.RunningState))
                {
                    UpdateHasLiveStream();
                    return;
                }
            }
        }

        #endregion
        #endregion

        #region Public Methods

        /// <summary>
        /// Activate update of the mobile user view.
        /// </summary>
        public void Activate()
        {
            UpdateAddress();

            // Activate and Deactivate must be called in pairs; each Activate adds the handler
            // again, so calling it twice without Deactivate makes every invalidation refresh the
            // live stream flag twice.
            Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;

            if (m_refreshTimer == null)
            {
                m_refreshTimer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromSeconds(RefreshRate)
                };
                m_refreshTimer.Tick += OnRefreshTimerTick;
            }
            // Stop before Start restarts the interval, so a repeated Activate delays the next tick
            // by a full 30 seconds instead of keeping the old schedule.
            m_refreshTimer.Stop();
            m_refreshTimer.Start();
        }

        /// <summary>
        /// Deactivates update of mobile user view.
        /// </summary>
        public void Deactivate()
        {
            // Proxy is dereferenced here without a null check, so Deactivate, and therefore
            // Dispose, throws if Initialize was never called with a workspace that has a proxy.
            Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            m_refreshTimer?.Stop();
        }

        /// <summary>
        /// Initializes the view with its workspace and the mobile user it displays.
        /// </summary>
        /// <param name="workspace">The workspace hosting the view.</param>
        /// <param name="mobileUser">The mobile user shown on the map.</param>
        public void Initialize(IWorkspace workspace, MobileUser mobileUser)
        {
            Workspace = workspace;
            Proxy = workspace?.Proxy;
            m_mobileUser = mobileUser;
        }

        /// <summary>
        /// Updates all information in the view using the specified data source.
        /// </summary>
        /// <param name="userId">The id of the user to preview.</param>
        /// <param name="applicationId">The id of the application associated with the preview.</param>
        /// <param name="lastUpdate">The moment of the last update.</param>
        public void Update(Guid userId, Guid applicationId, DateTime lastUpdate)
        {
            // Both buttons are disabled first so that an early return on a missing application or
            // user leaves no action enabled for the previous user.
            m_btnSendMessage.IsEnabled = false;
            m_btnShare.IsEnabled = false;
            // The application id is kept even when the entity cannot be found, because the timer
            // and RetrieveMobileCameraId look it up again by this id.
            m_applicationId = applicationId;

            var application = Proxy?.EntityManager.GetEntity<IBOMobileApplication>(applicationId);

            if (application == null)
                return;

            m_userId = userId;

            var user = Proxy.EntityManager.GetEntity<IBOUser>(userId);
            if (user == null)
                return;

            // The camera is resolved before UpdateHasLiveStream runs at the end, which reads the
            // state of this camera.
            m_cameraId = RetrieveMobileCameraId();
            LastUpdate = lastUpdate;

            // If both first and last name are blank the formatted result may still contain
            // separators, so it is only replaced when it is entirely whitespace.
            UserName = string.Format(TLanguage.GetString(3602), user.FirstName, user.LastName);

            // If either user name or last name is missing, use the full name of the entity
            if (string.IsNullOrWhiteSpace(UserName))
                UserName = user.Name;

            // Get the thumbnail
            // We don't use the directory namecard service for this because this list is one a different proxy
            // and we don't want the display name to pollute the main proxy
            System.Drawing.Image image = Proxy.FileCacheManager.GetFile(user.ThumbnailId)?.GetImage();
            if (image != null)
            {
                Picture = image.ToBitmapSource();
                // The drawing image is disposed once converted, so the bitmap source must not
                // depend on it afterwards.
                image.Dispose();
            }
            else
            {
                Picture = Lantedor.Sentinel.Resources.ImageProvider.GetImageSource(LargeImage.Client);
            }

            var actionService = Workspace.Services.Get<IActionService>();
            if(actionService!=null)
            {
                // Setup the send message action
                if (m_sendMessageAction == null)
                    m_sendMessageAction = ActionHelper.CreateActionSendMessage(Proxy, default(Guid), string.Empty, false) as SendMessageAction; // Long texts are not suported on mobile yet

                m_sendMessageAction.Message = string.Empty;

                // Messages and shares are addressed to the mobile application id, not to the user
                // id.
                m_sendMessageAction.Recipient = applicationId;
                m_sendMessageAction.ExternalSystem = application.Owners.MasterRole;
                m_btnSendMessage.IsEnabled = actionService.CanExecute(m_sendMessageAction);

                // Setup the share action
                if (m_shareAction == null)
                    m_shareAction = ActionHelper.CreateActionDisplayEntity(Proxy, new List<Guid>(), new List<Guid>(), false, "");

                // A new empty list is assigned rather than clearing the existing one, which may be
                // shared with a dialog opened earlier.
                m_shareAction.Entities = new List<Guid>(); //Clear the cellular entities for now
                m_shareAction.Recipient = applicationId;
                m_shareAction.ExternalSystem = application.Owners.MasterRole;
                m_btnShare.IsEnabled = actionService.CanExecute(m_shareAction);
            }
            UpdateHasLiveStream();
        }

        #endregion

        #region Helper Methods

        private Guid RetrieveMobileCameraId()
        {
            var cameraId = Guid.Empty;
            var mobileApplication = Proxy?.EntityManager.GetEntity<IBOMobileApplication>(m_applicationId);
            if (mobileApplication != null)
            {
                var videoUnitGuid = mobileApplication.MobileVideoUnitId;
                var videoUnitEntity = Proxy?.EntityManager.GetEntity<IBOVideoUnit>(videoUnitGuid);
                if (videoUnitEntity != null)
                {
                    // Only the first camera of the video unit is used; a unit with no cameras
                    // yields Guid.Empty, which disables the live stream button and the tile.
                    cameraId = videoUnitEntity.Cameras.FirstOrDefault();
                }
            }

            return cameraId;
        }

        /// <summary>
        /// Updates the address of the user.
        /// </summary>
        private void UpdateAddress()
        {
            var user = Proxy?.EntityManager.GetEntity<IBOMobileApplication>(m_applicationId);
            if (user == null)
                return;

            Coordinate mapPosition = new Coordinate(user.Latitude, user.Longitude);
            // Coordinate is compared against the last resolved position, so an address lookup runs
            // only when the user has moved; an unchanged position on a timer tick keeps the
            // current Address without another call.
            if (m_previousLocation != mapPosition)
            {
                m_previousLocation = mapPosition;
                string address = MapsHelper.GetAddress(Workspace, mapPosition.Latitude, mapPosition.Longitude);
                // An empty lookup result clears the address rather than showing the format string
                // with no address in it.
                Address = string.IsNullOrWhiteSpace(address) ? string.Empty : string.Format(TLanguage.GetString(14564), address);
            }
        }

        /// <summary>
        /// Updates the flag that indicates whether or not this user has a live stream.
        /// </summary>
        private void UpdateHasLiveStream()
        {
            // Defaults to false when there is no camera or the camera entity is not loaded yet.
            bool hasLiveStream = false;
            var camera = Proxy?.EntityManager.GetEntity<IBOCamera>(m_cameraId);
            if (camera != null)
            {
                hasLiveStream = camera.RunningState == RunningState.Active;
            }
            HasLiveStream = hasLiveStream;
        }

        #endregion Helper Methods
        #endregion Methods
    }
}
