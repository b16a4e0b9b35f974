using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Mapping.Layers;
using Lantedor.Platform.Common.Core.CustomFields;
using Lantedor.Platform.Interfaces.Entities;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Controls;
using Lantedor.Platform.Maps.Editor;
using Lantedor.Platform.Maps.Extensions;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;

namespace Lantedor.Platform.Maps.Items
{
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
	/// <summary>
	/// Represents a map item with a field of view.
	/// </summary>
	public abstract class FieldOfViewMapItem : EntityMapItem, IFieldOfViewMapObject, IMapObjectViewGroup, IMapObjectView
	{
		#region Constants

		public const int MaxAltitudeInMeters = 500;
        public const int MaxDistanceLimitInMeters = 100000;

		#endregion Constants

		#region Fields

		/// <summary>
		/// Identifies the <see cref="AngleOfView"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AngleOfViewProperty =
			DependencyProperty.Register("AngleOfView", typeof(double), typeof(FieldOfViewMapItem),
				new PropertyMetadata(45.0, OnPropertyAngleOfViewChanged, CoerceAngleOfViewProperty));

		/// <summary>
		/// Identifies the <see cref="Offset"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OffsetProperty =
			DependencyProperty.Register(nameof(Offset), typeof(double), typeof(FieldOfViewMapItem),
				new PropertyMetadata(OnOffsetChanged));

		/// <summary>
		/// Identifies the <see cref="Angle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AngleProperty =
			DependencyProperty.Register("Angle", typeof(double), typeof(FieldOfViewMapItem),
				new PropertyMetadata(90.0, OnPropertyAngleChanged, CoerceAngleProperty));

		/// <summary>
		/// Identifies the <see cref="Distance"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DistanceProperty =
			DependencyProperty.Register("Distance", typeof(double), typeof(FieldOfViewMapItem),
				new PropertyMetadata(100.0, OnPropertyDistanceChanged, CoerceDistanceProperty));

		/// <summary>
		/// Identifies the <see cref="MaxDistance"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxDistanceProperty =
			DependencyProperty.Register("MaxDistance", typeof(double), typeof(FieldOfViewMapItem),
				new PropertyMetadata(100.0, OnPropertyMaxDistanceChanged));

		/// <summary>
		/// Identifies the <see cref="FieldOfView"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FieldOfViewProperty =
			DependencyProperty.Register("FieldOfView", typeof(Visual), typeof(FieldOfViewMapItem), new PropertyMetadata(null));

		/// <summary>
		/// Indentifies the <see cref="FieldOfViewSupported"/> dependency propertey.
		/// </summary>
		public static readonly DependencyProperty FieldOfViewSupportedProperty =
			DependencyProperty.Register(nameof(FieldOfViewSupported), typeof(bool), typeof(FieldOfViewMapItem), new PropertyMetadata(true));

		/// <summary>
		/// Identifies the <see cref="ShowFieldOfView"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowFieldOfViewProperty =
			DependencyProperty.Register(nameof(ShowFieldOfView), typeof(bool), typeof(FieldOfViewMapItem),
				new PropertyMetadata(false, OnPropertyShowFieldOfViewChanged));

		/// <summary>
		/// Identifies the <see cref="Altitude"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AltitudeProperty =
			DependencyProperty.Register(nameof(Altitude), typeof(double), typeof(FieldOfViewMapItem), new PropertyMetadata(OnAltitudeChanged));

		/// <summary>
		/// Identifies the <see cref="ComputeFieldOfView"/> dependency property.
		/// </summary>
	    public static readonly DependencyProperty ComputeFieldOfViewProperty = DependencyProperty.Register(
	        nameof(ComputeFieldOfView), typeof(bool), typeof(FieldOfViewMapItem),
	        new PropertyMetadata(false, OnComputeFieldOfViewPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="BlindSpotDetectionEnabled"/> dependency property
		/// Activates the field of view wall sensors.
		/// </summary>
		public static readonly DependencyProperty BlindSpotDetectionEnabledProperty =
			DependencyProperty.Register(nameof(BlindSpotDetectionEnabled), typeof(bool), typeof(FieldOfViewMapItem),
				new PropertyMetadata(false, OnPropertyBlindSpotDetectionEnabledChanged));

		/// <summary>
		/// Identifies the <see cref="FovColor"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FovColorProperty = DependencyProperty.Register("FovColor",
				typeof(Color), typeof(FieldOfViewMapItem), new PropertyMetadata(OnPropertyColorFovChanged));

        protected Controls.FieldOfViewAdorner m_fovAdorner;
        private bool m_isHardwareOffsetUpdatePending;

        private CancellationTokenSource m_FoVUpdateCancellationTokenSource;

		#endregion Fields

        #region Properties

        public abstract bool IsFixed { get; }

		public double Altitude
		{
			get { return (double)GetValue(AltitudeProperty); }
			set { SetValue(AltitudeProperty, value); }
		}

		public double Angle
		{
			get { return (double)GetValue(AngleProperty); }
			set { SetValue(AngleProperty, value); }
		}

		public double AngleOfView
		{
			get { return (double)GetValue(AngleOfViewProperty); }
			set { SetValue(AngleOfViewProperty, value); }
		}

		public double Distance
		{
			get { return (double)GetValue(DistanceProperty); }
			set
			{
				// This clamp runs only through this setter. A direct SetValue or a binding skips
				// it. OnMaxDistanceChanged clamps again when the maximum drops.
				if (value > MaxDistance)
				{
					value = MaxDistance;
				}

				SetValue(DistanceProperty, value);
			}
		}

		public Visual FieldOfView
		{
			get { return (Visual)GetValue(FieldOfViewProperty); }
			internal set { SetValue(FieldOfViewProperty, value); }
		}

		public Color FovColor
		{
			get { return (Color)GetValue(FovColorProperty); }
			set { SetValue(FovColorProperty, value); }
		}

		public bool ComputeFieldOfView
		{
			get { return (bool)GetValue(ComputeFieldOfViewProperty); }
			set { SetValue(ComputeFieldOfViewProperty, value); }
		}

		public bool BlindSpotDetectionEnabled
		{
			get { return (bool)GetValue(BlindSpotDetectionEnabledProperty); }
			set { SetValue(BlindSpotDetectionEnabledProperty, value); }
		}

		public double HardwareOffset { get; set; }

		public bool IsReversed { get; set; }

		public double MaxDistance
		{
			get { return (double)GetValue(MaxDistanceProperty); }
			set
			{
				// Caps the maximum at MaxDistanceLimitInMeters, so 250000 is stored as 100000.
				// There is no lower bound here, and a direct SetValue skips the cap.
				if (value > MaxDistanceLimitInMeters)
				{
					value = MaxDistanceLimitInMeters;
				}

				SetValue(MaxDistanceProperty, value);
			}
		}

		public double Offset
		{
			get { return (double)GetValue(OffsetProperty); }
			set { SetValue(OffsetProperty, value); }
		}

		public double Pan { get; set; }

		public bool FieldOfViewSupported
		{
			get { return (bool)GetValue(FieldOfViewSupportedProperty); }
			set { SetValue(FieldOfViewSupportedProperty, value); }
		}

		public bool ShowFieldOfView
		{
			get { return (bool)GetValue(ShowFieldOfViewProperty); }
			set { SetValue(ShowFieldOfViewProperty, value); }
		}

        public override IList<EntityType> SupportedEntityTypes => null;

        /// <summary>
        /// Mouse input stays enabled while the field of view is being computed, even if the base
        /// class disables it.
        /// </summary>
        protected override bool EnableMouseInputs => base.EnableMouseInputs || ComputeFieldOfView;

		public double Tilt { get; set; }

		public override Guid Type => Guid.Empty;

		public double Zoom { get; set; }

		/// <summary>
		/// This is false while there is no adorner.
		/// </summary>
		public bool IsMouseOverAdorner => m_fovAdorner?.IsMouseDirectlyOver ?? false;

		#endregion Properties

        #region Events

	    public event EventHandler<EventArgs> ValueUpdated;

	    #endregion Events

        #region Constructor/Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldOfViewMapItem"/> class.
        /// </summary>
        protected FieldOfViewMapItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldOfViewMapItem"/> class.
        /// </summary>
        /// <param name="entityId">The entity id.</param>
        protected FieldOfViewMapItem(Guid entityId)
            : base(entityId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldOfViewMapItem"/> class.
        /// </summary>
        /// <param name="entity">
        /// An <see cref="MOEntity"/> object containing the information 
        /// to load onto this instance of the <see cref="FieldOfViewMapItem"/> class.
        /// </param>
        /// <param name="signalReadyOnLoad">determines id this map item will fire the ready event once loaded</param>
        protected FieldOfViewMapItem(MOEntity entity, bool signalReadyOnLoad)
            : base(entity, signalReadyOnLoad)
        {
        }

	    /// <summary>
	    /// Initializes a new instance of the <see cref="FieldOfViewMapItem"/> from an <see cref="MOFieldOfViewEntity"/>
	    /// </summary>
	    /// <param name="fieldOfViewEntity"></param>
	    protected FieldOfViewMapItem(MOFieldOfViewEntity fieldOfViewEntity)
            : base(fieldOfViewEntity, false)
	    {
	        Altitude = fieldOfViewEntity.Altitude;
	        Angle = fieldOfViewEntity.Angle;
	        AngleOfView = fieldOfViewEntity.AngleOfView;
	        MaxDistance = fieldOfViewEntity.MaxDistance;
	        // MaxDistance must be set before Distance, because the Distance setter clamps against
	        // the current maximum. With an entity that has MaxDistance 300 and Distance 250,
	        // setting Distance first would clamp it to the default maximum of 100.
	        Distance = fieldOfViewEntity.Distance;
	        IsReversed = fieldOfViewEntity.IsReversed;
	        FovColor = fieldOfViewEntity.FovColor;
	        Pan = fieldOfViewEntity.Pan;
	        Offset = fieldOfViewEntity.Offset;
	        HardwareOffset = fieldOfViewEntity.HardwareOffset;
	        ShowFieldOfView = fieldOfViewEntity.ShowFieldOfView;
	        Tilt = fieldOfViewEntity.Tilt;
	        Zoom = fieldOfViewEntity.Zoom;
	    }

        /// <summary>
        /// Releases the unmanaged resources used by this <see cref="FieldOfViewMapItem"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The base is released first, and then the adorner is disposed and the view-change
            // handler is removed.
            base.Dispose(disposing);

            if (disposing)
            {
                if (m_fovAdorner != null)
                {
                    m_fovAdorner.Dispose();
                    m_fovAdorner = null;
                }

                if (MapEngine != null)
                {
                    MapEngine.ViewChanged -= OnMapEngineViewChanged;
                }
            }
        }

        #endregion Constructor/Destructor

        #region Method

        private static void OnPropertyAngleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as FieldOfViewMapItem)?.OnAngleChanged();
		}

        private static void OnComputeFieldOfViewPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as FieldOfViewMapItem)?.OnComputeFieldOfViewChanged();
        }

        private static void OnOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as FieldOfViewMapItem)?.OnOffsetChanged();
        }

        private void OnOffsetChanged()
        {
            if (m_fovAdorner != null)
            {
                // The adorner's Angle receives Offset, not this item's Angle property.
                m_fovAdorner.Angle = Offset;
            }

            m_fovAdorner?.UpdateFieldOfView();
            ValueUpdated?.Invoke(this, new EventArgs());
        }

        private static void OnPropertyAngleOfViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as FieldOfViewMapItem)?.OnAngleOfViewChanged();
		}

		private static void OnPropertyDistanceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as FieldOfViewMapItem)?.OnDistanceChanged();
		}

		private static void OnPropertyMaxDistanceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as FieldOfViewMapItem)?.OnMaxDistanceChanged();
		}

		private static void OnAltitudeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as FieldOfViewMapItem)?.OnAltitudeChanged();
		}

		private static void OnPropertyColorFovChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as FieldOfViewMapItem)?.OnColorFovChanged();
		}

		private static void OnPropertyShowFieldOfViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as FieldOfViewMapItem)?.OnShowFieldOfViewChanged();
		}

		private static void OnPropertyBlindSpotDetectionEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as FieldOfViewMapItem)?.OnBlindSpotDetectionEnabledChanged();
		}

		/// <summary>
		/// Latitude change callback.
		/// </summary>
		protected override void OnLatitudeChanged()
		{
			base.OnLatitudeChanged();
			RepositionFieldOfView();
		}

		/// <summary>
		/// Longitude changed callback.
		/// </summary>
		protected override void OnLongitudeChanged()
		{
			base.OnLongitudeChanged();
			RepositionFieldOfView();
		}

        /// <summary>
        /// Override called when the template is fully applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // An adorner created before the template was applied did not get its map engine then
            // (see EnsureAdornerIsCreated), so it is given one here. The online state is then
            // replayed so visibility matches it.
            m_fovAdorner?.SetMapEngine(MapEngine);
            OnIsOnlineChanged(IsOnline);
        }

		protected override void OnIsSelectedChanged()
		{
			base.OnIsSelectedChanged();
			SelectAdorners(IsSelected);
		}

		private void OnAngleChanged()
		{
			m_fovAdorner?.UpdateFieldOfView();
			ValueUpdated?.Invoke(this, new EventArgs());
		}

		private void OnComputeFieldOfViewChanged()
		{

		    // Applies the HardwareOffset update that ApplyNewOffset deferred, once computing has
		    // been switched off.
		    if (!ComputeFieldOfView && m_isHardwareOffsetUpdatePending)
		    {
		        HardwareOffset = Pan;
		        m_isHardwareOffsetUpdatePending = false;
		    }

            if (m_fovAdorner != null)
            {
                m_fovAdorner.ComputeFieldOfView = ComputeFieldOfView;
            }
		}

		private void OnAltitudeChanged()
		{
			m_fovAdorner?.UpdateFieldOfView();
			ValueUpdated?.Invoke(this, new EventArgs());
		}

		private void OnColorFovChanged()
		{
			if (m_fovAdorner != null)
			{
				// The brush is rebuilt from the new colour before the field of view is redrawn.
				m_fovAdorner.UpdateFovBrush();
			}
			m_fovAdorner?.UpdateFieldOfView();
			ValueUpdated?.Invoke(this, new EventArgs());
		}

		private void OnBlindSpotDetectionEnabledChanged()
		{
			if (m_fovAdorner != null)
			{
				m_fovAdorner.BlindSpotDetectionEnabled = BlindSpotDetectionEnabled;
			}

			// ComputeFieldOfView follows blind-spot detection. Turning detection off also turns
			// computing off, which can apply a pending HardwareOffset update.
			ComputeFieldOfView = BlindSpotDetectionEnabled;
		}

		private void OnAngleOfViewChanged()
		{
			m_fovAdorner?.UpdateFieldOfView();
			ValueUpdated?.Invoke(this, new EventArgs());
		}

		private void OnDistanceChanged()
		{

			m_fovAdorner?.UpdateFieldOfView();
			ValueUpdated?.Invoke(this, new EventArgs());
		}

		private void OnMaxDistanceChanged()
		{
			// Keeps Distance within the new maximum. For example, Distance 150 becomes 100 when
			// MaxDistance is lowered to 100, and it is left alone when the maximum rises.
			Distance = Math.Min(Distance, MaxDistance);

			m_fovAdorner?.UpdateFieldOfView();
			ValueUpdated?.Invoke(this, new EventArgs());
		}

		private void OnShowFieldOfViewChanged()
		{
			MapLayerManager layerManager = GetMapLayerManager();

			// The adorner is created only when it is shown and none exists yet.
			// EnsureAdornerIsCreated leaves it null when there is no Workspace, so the null check
			// below is still needed.
			if (m_fovAdorner == null && ShowFieldOfView)
			{
				EnsureAdornerIsCreated(layerManager);

                if (m_fovAdorner != null && layerManager != null)
                {
                    layerManager.AddObject(m_fovAdorner, m_fovAdorner.GetLayerId());
                }

				SelectAdorners(IsSelected);
				UpdateFieldOfViewVisibility();
			}
			else if (m_fovAdorner != null && !ShowFieldOfView)
			{
                if (layerManager != null)
                {
                    layerManager.RemoveObject(m_fovAdorner, m_fovAdorner.GetLayerId());
                }

                // Must run before the reference is cleared. ShowFieldOfView is already false, so
                // the adorner gets hidden, and once m_fovAdorner is null this call does nothing.
                UpdateFieldOfViewVisibility();

                m_fovAdorner = null;
			}
		}

		private void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			m_fovAdorner?.UpdateFieldOfView();
		}

        public override void ApplyVisibility()
        {
            base.ApplyVisibility();

            if (IsVisible)
            {
                // Cancels a field-of-view update that an earlier call queued and that is still
                // waiting on the dispatcher, so only the latest queued update runs.
                m_FoVUpdateCancellationTokenSource?.Cancel();
                GlobalWorkScheduler.QueueWorkItem(() =>
                {
                    m_FoVUpdateCancellationTokenSource = new CancellationTokenSource();

                    // Runs on the dispatcher at ApplicationIdle because the adorner is a WPF
                    // element. The token lets a later ApplyVisibility call cancel this update.
                    Dispatcher.InvokeAsync(() =>
                    {
                        UpdateFieldOfView();
                        UpdateFieldOfViewVisibility();
                    }, DispatcherPriority.ApplicationIdle, m_FoVUpdateCancellationTokenSource.Token);
                }, MaxAltitudeInMeters);
            }
            else
            {
                // When hidden, only the visibility is refreshed, and without a token.
                Dispatcher.BeginInvoke((Action)UpdateFieldOfViewVisibility, DispatcherPriority.ApplicationIdle);
            }
        }

        public override IEnumerable<Epsilon.Common.Interfaces.Pages.PrefetchQueryData> Prefetch()
        {
            List<Epsilon.Common.Interfaces.Pages.PrefetchQueryData> prefetchedEntitiesIds = new List<Epsilon.Common.Interfaces.Pages.PrefetchQueryData>();

            base.Prefetch().ForEach(prefetchedEntitiesIds.Add);

            // The icon is prefetched only when the saved map object shows its field of view.
            if (MapObject is MOFieldOfViewEntity moFieldOfViewEntity && moFieldOfViewEntity.ShowFieldOfView)
            {
                prefetchedEntitiesIds.Add(new Epsilon.Common.Interfaces.Pages.PrefetchQueryData(EntityId, ValidFlags.Icon));
            }

            return prefetchedEntitiesIds;
        }

        /// <summary>
        /// Apply a new offset to camera, this call will remove any existing offset calculated by the computation of CameraFieldOfView
        /// </summary>
        /// <param name="offset">New offset to apply</param>
        public void ApplyNewOffset(double offset)
        {
            Offset = offset;
            if (!ComputeFieldOfView)
            {
                HardwareOffset = Pan;
            }
            else
            {
                // While the field of view is being computed, the HardwareOffset update waits.
                // OnComputeFieldOfViewChanged applies it when computing is switched off, or
                // FillMapObject applies it on save.
                m_isHardwareOffsetUpdatePending = true;
            }
        }

        #endregion

        #region IMapObjectViewGroup Implementation

        public IList<IMapObjectViewChild> GetChildren()
        {
            var children = new List<IMapObjectViewChild>();

            if (ShowFieldOfView)
            {
                // Creates the adorner on demand. The list is empty when the field of view is
                // hidden or no adorner could be created.
                EnsureAdornerIsCreated(GetMapLayerManager());
                if (m_fovAdorner != null)
                {
                    children.Add(m_fovAdorner);
                }
            }

            return children;
        }

        #endregion

        #region Protected Methods and Properties

        public void UpdateFieldOfView(Guid oldEntityId, Guid newEntityId)
        {
            if (m_fovAdorner != null)
            {
                m_fovAdorner.UpdateFieldOfViewEntity(oldEntityId, newEntityId);
                m_fovAdorner.InvalidateVisual();
            }
            // The entity may have changed, so a default colour is chosen again for the camera's
            // IsFixed value.
            FovColor = GetDefaultFovColorBasedOnCamera();
        }

        public void UpdateFieldOfView()
        {
            RepositionFieldOfView();
            m_fovAdorner?.UpdateFieldOfView();
        }

        public override void Reposition(IMapEngine mapEngine)
        {
            base.Reposition(mapEngine);
            RepositionFieldOfView();
        }

        /// <summary>
        /// Change the selected state of the adorners.
        /// </summary>
        /// <param name="adornersSelected">
        /// Indicates if we want to select or unselect the adorners.
        /// </param>
        public override void SelectAdorners(bool adornersSelected)
        {
            if (m_fovAdorner != null)
            {
                m_fovAdorner.IsSelected = adornersSelected;
            }
        }

        /// <summary>
        /// Sets the position of this map item with a <see cref="PointCollection"/> that
        /// contains the location to set for this map item.
        /// </summary>
        /// <param name="mapEngine">The Map Engine the map item will be set upon.</param>
        /// <param name="points">A collection of points where the <see cref="EntityMapItem"/> will be displayed.</param>
        public override void SetPosition(IMapEngine mapEngine, PointCollection points)
        {
            base.SetPosition(mapEngine, points);
            RepositionFieldOfView();
        }

		/// <summary>
		/// OnIsOnlineChanged Callback
		/// </summary>
		/// <param name="newValue">new IsOnline Value.</param>
		protected override void OnIsOnlineChanged(bool newValue)
		{
		    base.OnIsOnlineChanged(newValue);

		    if (!IsInDesignerMode)
		    {
		        // An offline device whose entity is not federated has its field of view hidden.
		        // The early return also skips the ViewChanged subscription below.
		        if (!newValue && EntityId != Guid.Empty)
		        {
		            IBOEntity entity = Proxy?.EntityManager?.GetEntity<IBOEntity>(EntityId);
                    if (entity != null && !entity.IsFederated)
                    {
                        ShowFieldOfView = false;
                        return;
                    }
		        }

		        MOFieldOfViewEntity moFieldOfViewEntity = MapObject as MOFieldOfViewEntity;
		        if (moFieldOfViewEntity != null)
		        {
		            // Otherwise the saved ShowFieldOfView setting is restored, so coming back
		            // online shows the field of view again if it was saved as shown.
		            ShowFieldOfView = moFieldOfViewEntity.ShowFieldOfView;
		        }
		    }
            // Subscribes on every call, including the call from OnApplyTemplate, after removing
            // any earlier subscription so the handler is attached only once.
            if (MapEngine != null)
            {
                MapEngine.ViewChanged -= OnMapEngineViewChanged;
                MapEngine.ViewChanged += OnMapEngineViewChanged;
            }
		}

		/// <summary>
		/// Triggered when an item has been invalidated
		/// </summary>
		/// <param name="flags">which information is invalid</param>
		/// <param name="isLocalUpdate">local update were to present information used if broadcast is necessary</param>
		protected override void OnInvalidated(MapObjectValidFlags flags, bool isLocalUpdate)
		{
			base.OnInvalidated(flags, isLocalUpdate);

			// Get the actual values
			var mapObject = MapObject as MOFieldOfViewEntity;
			if (mapObject != null)
			{
				Altitude = mapObject.Altitude;
				FovColor = mapObject.FovColor;
				Angle = mapObject.Angle;
				AngleOfView = mapObject.AngleOfView;
				MaxDistance = mapObject.MaxDistance;
				// Set after MaxDistance for the same reason as in the constructor, so a larger
				// saved distance is not clamped by the previous maximum.
				Distance = mapObject.Distance;
				IsReversed = mapObject.IsReversed;
				Pan = mapObject.Pan;
				Offset = mapObject.Offset;
				HardwareOffset = mapObject.HardwareOffset;
				ShowFieldOfView = mapObject.ShowFieldOfView;
				Tilt = mapObject.Tilt;
				Zoom = mapObject.Zoom;
			}
		}

		/// <summary>
		/// Override this method in order to return the right instance of the <see cref="IMapObject"/>
		/// </summary>
		/// <returns>Instance of the <see cref="IMapObject"/></returns>
		protected override IMapObject CreateMapObject()
		{
			return null;
		}

		/// <summary>
		/// Performs the actual Filling of the mapObject for signaling
		/// </summary>
		/// <param name="obj">IMapObject to fill</param>
		protected override void FillMapObject(IMapObject obj)
		{
			base.FillMapObject(obj);

            // Applies a HardwareOffset update deferred by ApplyNewOffset before the values are
            // copied, so the saved object carries the current Pan as its hardware offset.
            if (m_isHardwareOffsetUpdatePending)
            {
                HardwareOffset = Pan;
                m_isHardwareOffsetUpdatePending = false;
            }

            // Fill the fov entity
            var mapObject = obj as MOFieldOfViewEntity;
			if (mapObject != null)
			{
				mapObject.Altitude = Altitude;
				mapObject.Angle = Angle;
				mapObject.AngleOfView = AngleOfView;
				mapObject.Distance = Distance;
				mapObject.HardwareOffset = HardwareOffset;
				mapObject.IsReversed = IsReversed;
				mapObject.MaxDistance = MaxDistance;
				mapObject.Pan = Pan;
				mapObject.Offset = Offset;
				mapObject.ShowFieldOfView = ShowFieldOfView;
				mapObject.Tilt = Tilt;
				mapObject.Zoom = Zoom;
				// Saves the resolved colour. An unset or transparent colour is stored as the
				// default for this kind of camera.
				mapObject.FovColor = GetColorFov();
			}
		}

		/// <summary>
		/// Overridable method used to initiative the entity.
		/// Extender should implement their initiating settings
		/// while calling the base class.
		/// </summary>
		protected override void Init()
		{
			base.Init();
			// Init properties
			MaxDistance = 200;
			// Runs after MaxDistance is set to 200, so this 100 is checked against that maximum.
			Distance = 100;
			AngleOfView = 45.0;
			Altitude = 3;
			Angle = 0;
			Offset = 75;
			Tilt = 1;
			Zoom = 1;
			SizeChanged += OnSizeChanged;
        }

        private void OnMapEngineViewChanged(object sender, EventArgs eventArgs)
        {
            // Any change of the map view hides the adorner.
            m_fovAdorner?.UpdateFieldOfViewVisibility(false);
        }

        protected override void OnLoaded()
		{
			base.OnLoaded();

			// Replaces an unset or transparent colour with the camera's default once the item is
			// loaded.
			FovColor = GetColorFov();
            
			// BlindSpotDetectionEnabled follows the map instance one way. A local assignment would
			// replace this binding.
			SetBinding(BlindSpotDetectionEnabledProperty, new Binding
			{
				Source = MapInstance,
				Mode = BindingMode.OneWay,
				Path = new PropertyPath("BlindSpotDetectionEnabled"),
				ValidatesOnDataErrors = true
			});
		}

		#endregion

		#region Private Methods/Properties

		/// <summary>
		/// Angle Of View Property Coerce Value Callback.
		/// </summary>
		/// <param name="d">Instance on which the property value needs to be coerced.</param>
		/// <param name="baseValue">The property value that is being assigned.</param>
		/// <returns>Coerced value.</returns>
		private static object CoerceAngleOfViewProperty(DependencyObject d, object baseValue)
		{
			// Out-of-range angles of view are pulled back into the range 0 to 359.99, and exactly
			// 180 becomes 179.99, so 180 is never stored. Examples: 400 gives 359.99, 180 gives
			// 179.99 and -5 gives 0.
			double value = Convert.ToDouble(baseValue);

			if (value >= 360)
			{
				return 359.99;
			}

			if (value == 180)
			{
				return 179.99;
			}

			return value < 0 ? 0 : value;
		}

		private static object CoerceAngleProperty(DependencyObject d, object baseValue)
		{
			// Angles below 1, negative ones included, become 359.99, and larger ones wrap modulo
			// 360. Examples: 0.5 gives 359.99, -30 gives 359.99 and 370 gives 10.
			double angle = Convert.ToDouble(baseValue);

			if (angle < 1)
			{
				angle = 359.99;
			}

			return angle % 360;
		}

		private static object CoerceDistanceProperty(DependencyObject d, object baseValue)
		{
			double distance = Convert.ToDouble(baseValue);
			// Zero or negative distances become 0.000001, so a stored Distance is always above
			// zero.
			return distance <= 0 ? 0.000001 : distance;
		}

		private Color GetColorFov()
		{

			// Transparent black, which is also the default of an unset Color, and transparent
			// white count as no colour. Fixed cameras then get DodgerBlue and the others Lime. Any
			// other colour, even a transparent one, is kept.
			if (FovColor == Color.FromArgb(0, 0, 0, 0) || FovColor == Color.FromArgb(0, 255, 255, 255))
			{
				return IsFixed ? Colors.DodgerBlue : Colors.Lime;
			}


			return FovColor;
		}

		private Color GetDefaultFovColorBasedOnCamera()
		{
			// A colour that is still one of the two defaults is chosen again for the current
			// IsFixed value. A custom colour is kept.
			return (FovColor == Colors.DodgerBlue || FovColor == Colors.Lime) ? IsFixed ? Colors.DodgerBlue : Colors.Lime : FovColor;
		}

		private void CreateIsSelectedBinding()
		{
            // No need for a data binding on the IsSelected property.
		}
		private void EnsureAdornerIsCreated(MapLayerManager layerManager)
		{
		    // Does nothing if an adorner already exists or if there is no Workspace, so
		    // m_fovAdorner can still be null afterwards.
		    if (m_fovAdorner != null || Workspace == null)
		    {
		        return;
		    }

			m_fovAdorner = new Controls.FieldOfViewAdorner(this, Workspace)
			{
				BlindSpotDetectionEnabled = BlindSpotDetectionEnabled,
				ComputeFieldOfView = ComputeFieldOfView,
                OverrideLayerId = GetFovAdornerOverrideLayerId(layerManager)
            };

			UpdateFieldOfViewVisibility();
			CreateIsSelectedBinding();

			// Before the template is applied, the map engine is passed to the adorner later, in
			// OnApplyTemplate.
			if (m_templateApplied)
			{
				// SetMapEngine() is actually setting the properties DataContext and Location for the FoV.
				// These properties are windows dependancy properties and therefore the dispatcher thread needs to be used for the creation.
				m_fovAdorner.SetMapEngine(MapEngine);
			}

			RepositionFieldOfView();
			// The adorner takes the item's z-index so it stacks at the same level as the item.
			Panel.SetZIndex(m_fovAdorner, Panel.GetZIndex(this));
		}

		private void RepositionFieldOfView()
		{
            if (m_fovAdorner == null)
			{
				return;
			}

			// The adorner is placed at the item's canvas position. Every position change
			// (latitude, longitude, SetPosition, Reposition) calls this.
			Canvas.SetTop(m_fovAdorner, Canvas.GetTop(this));
			Canvas.SetLeft(m_fovAdorner, Canvas.GetLeft(this));
		}

		private void UpdateFieldOfViewVisibility()
		{
			// The adorner is visible only when the item is visible, the field of view is shown and
			// it is supported.
			m_fovAdorner?.UpdateFieldOfViewVisibility(IsVisible && ShowFieldOfView && FieldOfViewSupported);
		}

        private MapLayerManager GetMapLayerManager()
        {
            IMapInstance mapInstance = MapInstance;
            EditorCanvas editorCanvas = mapInstance as EditorCanvas;

            if (editorCanvas != null)
            {
                // An editor canvas and a map host expose their layer managers differently. Any
                // other map instance gives null, and callers then skip layer registration.
                return editorCanvas.LayersManager;
            }
            MapHost mapHost = mapInstance as MapHost;

            return mapHost?.LayerManager as MapLayerManager;
        }

        private Guid GetFovAdornerOverrideLayerId(MapLayerManager layerManager)
        {
            // Guid.Empty is returned when there is no proxy, no layer manager or no
            // "CustomMapLayer FoV" custom field.
            if (Proxy == null || layerManager == null)
            {
                return Guid.Empty;
            }

            ICustomField fieldOfViewAdornerField = CustomFieldHelper.GetCustomField(Proxy, EntityType.CustomField, "CustomMapLayer FoV");
            if (fieldOfViewAdornerField == null)
            {
                return Guid.Empty;
            }

            var customFields = new Dictionary<EntityType, ICustomField>
            {
                { EntityType.CustomField, fieldOfViewAdornerField }
            };

            return this.FindOverrideLayerId(Proxy, layerManager, customFields);
        }

        #endregion
    }
}
