/*
 * Places a camera entity on a map as a field-of-view item, showing its recording and motion state
 * and turning smart clicks into PTZ moves. Initialize or OnEntityIdChanged fetches the camera
 * object into m_boCamera. Update reads recording and motion state from that object and applies it
 * on the UI thread through the IsRecording and IsOnMotion dependency properties. OnApplyTemplate
 * finds the template parts and builds the motion animation, which OnIsOnMotionChanged stops and
 * relaunches whenever IsOnMotion changes. ShowMotion and ShowRecording round-trip with the
 * MOCamera map object through the constructor, OnInvalidated and FillMapObject.
 */
namespace Lantedor.Platform.Maps.Items
{
	using Lantedor.Synergis.Common.Enumerations;
	[Lantedor.Synergis.Common.Enumerations.MapLayerAttribute("{4C3AD830-61B2-43C4-BD71-36E5AA4ED7FB}", 439, 3000)]
	public class Camera : FieldOfViewMapItem, Lantedor.Platform.Interfaces.Maps.ISmartClickCapable
	{
		/// <summary>
		/// These fields are declared without initializers and are registered in the static
		/// constructor. ShowRecording and ShowMotion are display options saved in MOCamera, while
		/// IsRecording and IsOnMotion hold the live state written by Update.
		/// </summary>
		public static readonly System.Windows.DependencyProperty ShowRecordingProperty;
		public static readonly System.Windows.DependencyProperty ShowMotionProperty;
		public static readonly System.Windows.DependencyProperty IsOnMotionProperty;
		public static readonly System.Windows.DependencyProperty MotionEllipseProperty;
		public static readonly System.Windows.DependencyProperty IsRecordingProperty;
		/// <summary>
		/// Stays null until Initialize or OnEntityIdChanged finds the entity. IsFixed, the
		/// smart-click members and Update all check for null first.
		/// </summary>
		private Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOCamera m_boCamera;
		/// <summary>
		/// Built by InitializeAnimation each time the template is applied, and cleared by Dispose.
		/// </summary>
		private Lantedor.Windows.Controls.Animation m_motionAnimation;
		/// <summary>
		/// Holds the entity ID from the end of the last OnEntityIdChanged, so UpdateFieldOfView
		/// receives both the old ID and the new one; it is Guid.Empty before the first change.
		/// </summary>
		private System.Guid m_previousEntityId;

		public override System.Guid LayerId
		{
			get
			{
				// Must be the same GUID as the one in the MapLayerAttribute on this class.
				return new System.Guid("{4C3AD830-61B2-43C4-BD71-36E5AA4ED7FB}");
			}
		}

		public bool ShowRecording
		{
			get
			{
				return (bool)this.GetValue(Lantedor.Platform.Maps.Items.Camera.ShowRecordingProperty);
			}
			set
			{
				this.SetValue(Lantedor.Platform.Maps.Items.Camera.ShowRecordingProperty, value);
			}
		}

		public bool ShowMotion
		{
			get
			{
				return (bool)this.GetValue(Lantedor.Platform.Maps.Items.Camera.ShowMotionProperty);
			}
			set
			{
				this.SetValue(Lantedor.Platform.Maps.Items.Camera.ShowMotionProperty, value);
			}
		}

		public bool IsRecording
		{
			get
			{
				return (bool)this.GetValue(Lantedor.Platform.Maps.Items.Camera.IsRecordingProperty);
			}
			set
			{
				this.SetValue(Lantedor.Platform.Maps.Items.Camera.IsRecordingProperty, value);
			}
		}

		public bool IsOnMotion
		{
			get
			{
				return (bool)this.GetValue(Lantedor.Platform.Maps.Items.Camera.IsOnMotionProperty);
			}
			set
			{
				this.SetValue(Lantedor.Platform.Maps.Items.Camera.IsOnMotionProperty, value);
			}
		}

		public System.Windows.Shapes.Ellipse MotionEllipse
		{
			get
			{
				return (System.Windows.Shapes.Ellipse)this.GetValue(Lantedor.Platform.Maps.Items.Camera.MotionEllipseProperty);
			}
			set
			{
				this.SetValue(Lantedor.Platform.Maps.Items.Camera.MotionEllipseProperty, value);
			}
		}

		public override bool IsFixed
		{
			get
			{
				// All three checks must pass for the camera to count as movable. For example, a
				// camera with IsPtz true whose device does not support PtzCapabilities is still
				// treated as fixed, and so is any item whose camera object was not found.
				return this.m_boCamera == null || !this.m_boCamera.IsPtz || !this.m_boCamera.IsFeatureSupported(Lantedor.VideoSurveillance.Common.Enumerations.CameraFeatureCapabilties.PtzCapabilities);
			}
		}

		public override System.Collections.Generic.IList<Lantedor.Synergis.Common.Enumerations.EntityType> SupportedEntityTypes
		{
			get
			{
				// Returns a new list on every call, containing CameraUnit only.
				return new System.Collections.Generic.List<Lantedor.Synergis.Common.Enumerations.EntityType>
				{
					Lantedor.Synergis.Common.Enumerations.EntityType.CameraUnit
				};
			}
		}

		public override System.Guid Type
		{
			get
			{
				return Lantedor.Platform.Maps.Common.EntityTypeId.Camera;
			}
		}

		static Camera()
		{
			Lantedor.Platform.Maps.Items.Camera.ShowRecordingProperty = System.Windows.DependencyProperty.Register("ShowRecording", typeof(bool), typeof(Lantedor.Platform.Maps.Items.Camera), new System.Windows.PropertyMetadata(false));
			Lantedor.Platform.Maps.Items.Camera.ShowMotionProperty = System.Windows.DependencyProperty.Register("ShowMotion", typeof(bool), typeof(Lantedor.Platform.Maps.Items.Camera), new System.Windows.PropertyMetadata(false));
			// IsOnMotion is the only property with a change callback; the others are only read by
			// bindings and by the MOCamera copy methods.
			Lantedor.Platform.Maps.Items.Camera.IsOnMotionProperty = System.Windows.DependencyProperty.Register("IsOnMotion", typeof(bool), typeof(Lantedor.Platform.Maps.Items.Camera), new System.Windows.PropertyMetadata(false, new System.Windows.PropertyChangedCallback(Lantedor.Platform.Maps.Items.Camera.OnIsOnMotionPropertyChanged)));
			Lantedor.Platform.Maps.Items.Camera.MotionEllipseProperty = System.Windows.DependencyProperty.Register("MotionEllipse", typeof(System.Windows.Shapes.Ellipse), typeof(Lantedor.Platform.Maps.Items.Camera), new System.Windows.PropertyMetadata(null));
			Lantedor.Platform.Maps.Items.Camera.IsRecordingProperty = System.Windows.DependencyProperty.Register("IsRecording", typeof(bool), typeof(Lantedor.Platform.Maps.Items.Camera), new System.Windows.PropertyMetadata(false));
			// Makes WPF look up the implicit style keyed by the Camera type, which must supply the
			// template with the PART_ names that OnApplyTemplate searches for.
			System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Lantedor.Platform.Maps.Items.Camera), new System.Windows.FrameworkPropertyMetadata(typeof(Lantedor.Platform.Maps.Items.Camera)));
		}

		public Camera()
		{
		}

		public Camera(System.Guid entityId) : base(entityId)
		{
		}

		public Camera(Lantedor.Platform.Maps.MapObjects.MOCamera camera) : base(camera)
		{
			this.ShowMotion = camera.ShowMotion;
			this.ShowRecording = camera.ShowRecording;
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			if (this.Template != null)
			{
				if (Icon == null)
				{
					// A custom icon set earlier by Update is kept; the template's CameraImage
					// resource is used only when no icon is set yet.
					Icon = this.Template.Resources["CameraImage"] as System.Windows.Media.Imaging.BitmapSource;
				}
				System.Windows.Controls.Grid grid = this.Template.FindName("PART_Grid", this) as System.Windows.Controls.Grid;
				if (grid != null)
				{
					// UpdateTarget pushes the current source value into the PART_Grid tooltip, so
					// the tooltip reflects values that were set before this template existed.
					System.Windows.Data.BindingExpression bindingExpression = grid.GetBindingExpression(System.Windows.FrameworkElement.ToolTipProperty);
					if (bindingExpression != null)
					{
						bindingExpression.UpdateTarget();
					}
				}
				// FindName returns null for any part the template lacks, and the later code checks
				// each part for null before using it.
				EllipseSelection = (this.Template.FindName("PART_Ellipse", this) as System.Windows.Shapes.Ellipse);
				this.MotionEllipse = (this.Template.FindName("PART_MotionEllipse", this) as System.Windows.Shapes.Ellipse);
				BackgroundEllipse = (this.Template.FindName("PART_BackgroundEllipse", this) as System.Windows.Shapes.Ellipse);
			}
			if (BackgroundEllipse != null)
			{
				BackgroundEllipse.Visibility = System.Windows.Visibility.Hidden;
			}
			// Must run after MotionEllipse is looked up, because the animation tracks are bound to
			// that element.
			this.InitializeAnimation();
			this.OnIsOnlineChanged(this.IsOnline);
		}

		/// <summary>
		/// A static callback shared by every Camera; it forwards the change to the instance whose
		/// property changed.
		/// </summary>
		private static void OnIsOnMotionPropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			Lantedor.Platform.Maps.Items.Camera camera = d as Lantedor.Platform.Maps.Items.Camera;
			if (camera != null)
			{
				camera.OnIsOnMotionChanged();
			}
		}

		private void OnIsOnMotionChanged()
		{
			// Does nothing unless motion display is on and both the part and the animation exist.
			// Stopping first means a false-to-true change restarts the animation from the
			// beginning, and a true-to-false change only stops it.
			if (this.ShowMotion && this.MotionEllipse != null && this.m_motionAnimation != null)
			{
				this.m_motionAnimation.Stop();
				if (this.IsOnMotion)
				{
					this.m_motionAnimation.Launch(2000.0, null, false, true);
				}
			}
		}

		/// <summary>
		/// Acts only for PTZ cameras with a field-of-view adorner and a map engine.
		/// </summary>
		public void OnSmartClick(Lantedor.Platform.Interfaces.Maps.SmartClickPosition smartClickPosition)
		{
			if (this.m_boCamera == null)
			{
				return;
			}
			if (this.m_boCamera.IsPtz)
			{
				if (this.m_fovAdorner == null || MapEngine == null)
				{
					return;
				}
				System.Windows.Point point = new System.Windows.Point(smartClickPosition.X, smartClickPosition.Y);
				double top = System.Windows.Controls.Canvas.GetTop(this);
				double left = System.Windows.Controls.Canvas.GetLeft(this);
				// Converts the click into coordinates relative to this item's Canvas position. For
				// example, a click at (500, 300) on an item with Left 450 and Top 280 gives (50,
				// 20). Canvas.Left and Canvas.Top must be set; unset values read as NaN and would
				// produce NaN offsets.
				System.Windows.Point position = new System.Windows.Point(point.X - left, point.Y - top);
				this.m_fovAdorner.MovePtzToPixelCoordinates(position, smartClickPosition);
			}
		}

		/// <summary>
		/// Sends absolute PTZ values straight to the adorner, with the same PTZ, adorner and
		/// map-engine conditions as the pixel overload.
		/// </summary>
		public void OnSmartClick(Lantedor.Platform.Interfaces.Maps.PtzValues ptzValues)
		{
			if (this.m_boCamera != null && this.m_boCamera.IsPtz)
			{
				if (this.m_fovAdorner == null || MapEngine == null)
				{
					return;
				}
				this.m_fovAdorner.MovePtzToAbsoluteCoordinates(ptzValues);
			}
		}

		public override void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, Lantedor.Platform.Interfaces.Maps.IMapInstance mapInstance)
		{
			base.Initialize(workspace, mapInstance);
			if (workspace != null)
			{
				this.m_boCamera = workspace.Proxy.EntityManager.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOCamera>(base.EntityId);
				// FieldOfViewSupported is changed only for PTZ cameras that report capabilities;
				// it becomes true when they support GetCurrentPosition. For every other camera the
				// base value is left unchanged.
				if (this.m_boCamera != null && this.m_boCamera.PTZCapabilities != null && this.m_boCamera.IsPtz)
				{
					base.FieldOfViewSupported = this.m_boCamera.PTZCapabilities.IsSupportedCommand(Lantedor.Synergis.Common.Enumerations.PtzCommandType.GetCurrentPosition);
				}
			}
		}

		public override bool IsUpdateRequired(Lantedor.Synergis.Routables.Events.EventUpdateData update)
		{
			// Beyond the base test, an update for this camera unit is needed if the camera's
			// CustomIcon differs from the last one applied in Update, or if the flags include
			// CameraCustomIcon. For example, an icon changed on the server triggers a refresh even
			// when that flag is missing.
			return base.IsUpdateRequired(update) || (update.EntityGuid == this.m_entityId && update.EntityType == Lantedor.Synergis.Common.Enumerations.EntityType.CameraUnit && ((this.m_boCamera != null && this.m_boCamera.CustomIcon != this.m_customIconId) || update.ValidFlag.HasFlag(Lantedor.Synergis.Common.Enumerations.ValidFlags.CameraCustomIcon)));
		}

		/// <summary>
		/// Asks for the Common data of this camera entity only.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData> Prefetch()
		{
			return new System.Collections.Generic.List<Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData>
			{
				new Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData(this.m_entityId, Lantedor.Synergis.Common.Enumerations.ValidFlags.Common)
			};
		}

		public override void Update(Lantedor.Synergis.Routables.Events.EventUpdateData updateData)
		{
			base.Update(updateData);
			if (this.m_boCamera == null)
			{
				return;
			}
			bool isRecording = false;
			bool isOnMotion = false;
			// With no map host, both states stay false. An Unknown recording state counts as
			// recording, along with Started and Recording.
			if (this.MapHost != null)
			{
				isRecording = (this.m_boCamera.RecordingState == Lantedor.Synergis.Common.Enumerations.RecordingState.Unknown || this.m_boCamera.RecordingState == Lantedor.Synergis.Common.Enumerations.RecordingState.Started || this.m_boCamera.RecordingState == Lantedor.Synergis.Common.Enumerations.RecordingState.Recording);
				isOnMotion = this.m_boCamera.IsMotionThresholdExceeded;
			}
			// The values are computed on the calling thread, and the dependency properties are set
			// through the dispatcher so that they change on the UI thread.
			this.Dispatcher.BeginInvoke(new System.Action(delegate
			{
				// Checks again because the queued action runs later, after m_boCamera may have
				// been replaced by a lookup that found nothing.
				if (this.m_boCamera == null)
				{
					return;
				}
				this.IsRecording = isRecording;
				this.IsOnMotion = isOnMotion;
				// Storing the applied icon ID here is what lets IsUpdateRequired detect a later
				// icon change.
				this.m_customIconId = this.m_boCamera.CustomIcon;
				// A non-empty custom icon is loaded as a large entity image. Otherwise the item
				// falls back to the template's CameraImage resource, and without a template Icon
				// is left unchanged.
				if (this.m_customIconId != System.Guid.Empty)
				{
					Icon = Lantedor.Platform.Common.Core.EntityImage.GetLargeImage(base.Proxy, this.m_entityId, false, false, this.m_customIconId);
					return;
				}
				if (this.Template != null)
				{
					Icon = (this.Template.Resources["CameraImage"] as System.Windows.Media.Imaging.BitmapSource);
				}
			}));
		}

		protected override void OnEntityIdChanged()
		{
			base.OnEntityIdChanged();
			if (base.Proxy != null)
			{
				this.m_boCamera = base.Proxy.EntityManager.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOCamera>(base.EntityId);
				// Refreshes the recording, motion and icon state for the newly bound entity right
				// away.
				this.Update(null);
				if (this.m_boCamera != null && this.m_boCamera.PTZCapabilities != null && this.m_boCamera.IsPtz)
				{
					base.FieldOfViewSupported = this.m_boCamera.PTZCapabilities.IsSupportedCommand(Lantedor.Synergis.Common.Enumerations.PtzCommandType.GetCurrentPosition);
				}
				// Must run after FieldOfViewSupported is updated for the new camera, and it
				// receives the previous ID so the old entity can be handled.
				base.UpdateFieldOfView(this.m_previousEntityId, base.EntityId);
				// While monitoring, removes any notification shown for this item and rebuilds the
				// alarm notifications so they match the new entity.
				if (base.MapHost != null && base.MapHost.Monitoring != null && base.MapHost.IsMonitoring)
				{
					if (base.MapHost.HasNotification(this))
					{
						base.MapHost.HideNotification(this);
					}
					base.MapHost.Monitoring.UpdateAlarmsNotifications();
				}
			}
			// Recorded even when there is no proxy, so the next change still reports the correct
			// previous ID.
			this.m_previousEntityId = base.EntityId;
		}

		protected override void OnInvalidated(Lantedor.Platform.Interfaces.Maps.MapObjectValidFlags flags, bool isLocalUpdate)
		{
			base.OnInvalidated(flags, isLocalUpdate);
			// Copies the display options back from the backing map object, the reverse of
			// FillMapObject; if the object is not an MOCamera, nothing is copied.
			Lantedor.Platform.Maps.MapObjects.MOCamera mOCamera = base.MapObject as Lantedor.Platform.Maps.MapObjects.MOCamera;
			if (mOCamera != null)
			{
				this.ShowMotion = mOCamera.ShowMotion;
				this.ShowRecording = mOCamera.ShowRecording;
			}
		}

		protected override void FillMapObject(Lantedor.Platform.Interfaces.Maps.IMapObject obj)
		{
			base.FillMapObject(obj);
			Lantedor.Platform.Maps.MapObjects.MOCamera mOCamera = obj as Lantedor.Platform.Maps.MapObjects.MOCamera;
			if (mOCamera != null)
			{
				// Saves the display options into the map object so they persist and can be
				// restored by the MOCamera constructor.
				mOCamera.ShowMotion = this.ShowMotion;
				mOCamera.ShowRecording = this.ShowRecording;
			}
		}

		public Lantedor.Platform.Interfaces.Maps.SmartClickInformations GetSmartClickInformations()
		{
			// Reports a non-PTZ camera when the camera object is missing.
			return new Lantedor.Platform.Interfaces.Maps.SmartClickInformations(base.Latitude, base.Longitude, base.Altitude, base.MaxDistance, this.m_boCamera != null && this.m_boCamera.IsPtz, base.Offset, base.AngleOfView, base.ShowFieldOfView);
		}

		protected override Lantedor.Platform.Interfaces.Maps.IMapObject CreateMapObject()
		{
			return new Lantedor.Platform.Maps.MapObjects.MOCamera();
		}

		private void InitializeAnimation()
		{
			Lantedor.Platform.Maps.Items.Camera camera = this;
			Lantedor.Windows.Controls.Animation animation = new Lantedor.Windows.Controls.Animation();
			System.Windows.Media.Animation.QuadraticEase easingFunction = new System.Windows.Media.Animation.QuadraticEase
			{
				EasingMode = System.Windows.Media.Animation.EasingMode.EaseOut
			};
			// The three tracks share a quadratic ease-out and are built with FillBehavior.Stop,
			// which in WPF releases the animated value when a timeline ends.
			animation.Add(new Lantedor.Windows.Controls.AnimationTrack(this.MotionEllipse, System.Windows.UIElement.OpacityProperty, null, 0.0, easingFunction, false, System.Windows.Media.Animation.FillBehavior.Stop));
			// This property path only resolves if MotionEllipse's RenderTransform is a
			// TransformGroup whose first child is a ScaleTransform, so the template must keep that
			// structure.
			animation.Add(new Lantedor.Windows.Controls.AnimationTrack(this.MotionEllipse, Lantedor.Windows.Controls.AnimationType.DesignProperty, "(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)", 0.0, 8.0, easingFunction, false, System.Windows.Media.Animation.FillBehavior.Stop));
			animation.Add(new Lantedor.Windows.Controls.AnimationTrack(this.MotionEllipse, Lantedor.Windows.Controls.AnimationType.DesignProperty, "(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)", 0.0, 8.0, easingFunction, false, System.Windows.Media.Animation.FillBehavior.Stop));
			camera.m_motionAnimation = animation;
		}

		protected override void Dispose(bool disposing)
		{
			// Releases the animation tracks only on explicit disposal, and then lets the base
			// class dispose its own state.
			if (disposing && this.m_motionAnimation != null)
			{
				this.m_motionAnimation.Clear();
				this.m_motionAnimation = null;
			}
			base.Dispose(disposing);
		}
	}
}
