/*
 * Places a door entity on a map and exposes its live state (open, locked, lock available, lock
 * sensor unsecured, maintenance unlock, unlock in progress) as dependency properties for the
 * template. It also picks the icon from the door's custom icons. Initialize and OnEntityIdChanged
 * fetch the door object, and Update and OnInvalidated then copy its state before choosing the
 * icon, which depends on IsDoorOpen. Unlock-in-progress also arrives through a workspace service
 * event, subscribed in Initialize and removed in Dispose. The linked-entity list lets
 * SupportsEvent accept events raised by entities related to the door.
 */
using Lantedor.Threading;
namespace Lantedor.Platform.Maps.Items
{
	using Lantedor.Synergis.Common.Enumerations;
	[Lantedor.Synergis.Common.Enumerations.MapLayerAttribute("{2B3D0068-F7E6-4472-951E-57D9C5AAACDC}", 4123, 2800)]
	[Lantedor.Synergis.Common.Config.Enumerations.FeatureAvailabilityAttribute(new string[]
	{
		"3b68e4de-4e4e-406f-9212-41f340717a6a"
	})]
	public class Door : Lantedor.Platform.Maps.Items.EntityMapItem
	{
		// Stays null until UpdateLinkedEntities gets past its early checks. LinkedEntities can
		// therefore return null, and SupportsEvent guards against it.
		private System.Collections.Generic.List<System.Guid> m_linkedEntities;
		private Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBODoor m_boDoor;
		// Taken from the workspace services in Initialize. If the service is absent, UpdateState
		// always sets IsUnlockInProgress to false.
		private Lantedor.AccessControl.Interfaces.Services.IUnlockInProgressService m_unlockInProgressService;
		// All six properties default to false and have no change callbacks. Only UpdateState and
		// the unlock service handler write them.
		public static readonly System.Windows.DependencyProperty IsDoorOpenProperty = System.Windows.DependencyProperty.Register("IsDoorOpen", typeof(bool), typeof(Lantedor.Platform.Maps.Items.Door), new System.Windows.PropertyMetadata(false));
		public static readonly System.Windows.DependencyProperty IsLockedProperty = System.Windows.DependencyProperty.Register("IsLocked", typeof(bool), typeof(Lantedor.Platform.Maps.Items.Door), new System.Windows.PropertyMetadata(false));
		public static readonly System.Windows.DependencyProperty IsUnlockedForMaintenanceProperty = System.Windows.DependencyProperty.Register("IsUnlockedForMaintenance", typeof(bool), typeof(Lantedor.Platform.Maps.Items.Door), new System.Windows.PropertyMetadata(false));
		public static readonly System.Windows.DependencyProperty IsLockAvailableProperty = System.Windows.DependencyProperty.Register("IsLockAvailable", typeof(bool), typeof(Lantedor.Platform.Maps.Items.Door), new System.Windows.PropertyMetadata(false));
		public static readonly System.Windows.DependencyProperty IsLockSensorUnsecuredProperty = System.Windows.DependencyProperty.Register("IsLockSensorUnsecured", typeof(bool), typeof(Lantedor.Platform.Maps.Items.Door), new System.Windows.PropertyMetadata(false));
		public static readonly System.Windows.DependencyProperty IsUnlockInProgressProperty = System.Windows.DependencyProperty.Register("IsUnlockInProgress", typeof(bool), typeof(Lantedor.Platform.Maps.Items.Door), new System.Windows.PropertyMetadata(false));

		public static System.Windows.Media.Imaging.BitmapSource DoorOpened
		{
			get;
		}

		public static System.Windows.Media.Imaging.BitmapSource DoorClosed
		{
			get;
			private set;
		}

		public bool IsLocked
		{
			get
			{
				return (bool)this.GetValue(Lantedor.Platform.Maps.Items.Door.IsLockedProperty);
			}
			set
			{
				this.SetValue(Lantedor.Platform.Maps.Items.Door.IsLockedProperty, value);
			}
		}

		public bool IsDoorOpen
		{
			get
			{
				return (bool)this.GetValue(Lantedor.Platform.Maps.Items.Door.IsDoorOpenProperty);
			}
			set
			{
				this.SetValue(Lantedor.Platform.Maps.Items.Door.IsDoorOpenProperty, value);
			}
		}

		public bool IsUnlockedForMaintenance
		{
			get
			{
				return (bool)this.GetValue(Lantedor.Platform.Maps.Items.Door.IsUnlockedForMaintenanceProperty);
			}
			set
			{
				this.SetValue(Lantedor.Platform.Maps.Items.Door.IsUnlockedForMaintenanceProperty, value);
			}
		}

		public bool IsLockAvailable
		{
			get
			{
				return (bool)this.GetValue(Lantedor.Platform.Maps.Items.Door.IsLockAvailableProperty);
			}
			set
			{
				this.SetValue(Lantedor.Platform.Maps.Items.Door.IsLockAvailableProperty, value);
			}
		}

		public bool IsLockSensorUnsecured
		{
			get
			{
				return (bool)this.GetValue(Lantedor.Platform.Maps.Items.Door.IsLockSensorUnsecuredProperty);
			}
			set
			{
				this.SetValue(Lantedor.Platform.Maps.Items.Door.IsLockSensorUnsecuredProperty, value);
			}
		}

		public bool IsUnlockInProgress
		{
			get
			{
				return (bool)this.GetValue(Lantedor.Platform.Maps.Items.Door.IsUnlockInProgressProperty);
			}
			set
			{
				this.SetValue(Lantedor.Platform.Maps.Items.Door.IsUnlockInProgressProperty, value);
			}
		}

		public override System.Guid LayerId
		{
			get
			{
				return new System.Guid("{2B3D0068-F7E6-4472-951E-57D9C5AAACDC}");
			}
		}

		public override System.Collections.Generic.IList<System.Guid> LinkedEntities
		{
			get
			{
				return this.m_linkedEntities;
			}
		}

		public override System.Collections.Generic.IList<Lantedor.Synergis.Common.Enumerations.EntityType> SupportedEntityTypes
		{
			get
			{
				return new System.Collections.Generic.List<Lantedor.Synergis.Common.Enumerations.EntityType>
				{
					Lantedor.Synergis.Common.Enumerations.EntityType.DoorUnit
				};
			}
		}

		public override System.Guid Type
		{
			get
			{
				return Lantedor.Platform.Maps.Common.EntityTypeId.Door;
			}
		}

		static Door()
		{
			System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Lantedor.Platform.Maps.Items.Door), new System.Windows.FrameworkPropertyMetadata(typeof(Lantedor.Platform.Maps.Items.Door)));
			// Both images are loaded once per type, when the static constructor runs.
			Lantedor.Platform.Maps.Items.Door.DoorOpened = Lantedor.Sentinel.Resources.ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.LargeImage.DoorOpened);
			Lantedor.Platform.Maps.Items.Door.DoorClosed = Lantedor.Sentinel.Resources.ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.LargeImage.DoorClosed);
		}

		public Door()
		{
		}

		public Door(System.Guid entityId) : base(entityId)
		{
		}

		public Door(Lantedor.Platform.Maps.MapObjects.MODoor door) : base(door)
		{
		}

		public override void OnApplyTemplate()
		{
			// Becomes null when there is no template or the template has no PART_Ellipse.
			EllipseSelection = (this.Template?.FindName("PART_Ellipse", this) as System.Windows.Shapes.Ellipse);
			base.OnApplyTemplate();
		}

		protected override void OnEntityIdChanged()
		{
			base.OnEntityIdChanged();
			if (base.Proxy != null)
			{
				this.m_boDoor = base.Proxy.EntityManager.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBODoor>(base.EntityId);
			}
			// Runs even without a proxy; in that case UpdateLinkedEntities returns early and keeps
			// the previous list.
			this.UpdateLinkedEntities();
		}

		protected override void OnInvalidated(Lantedor.Platform.Interfaces.Maps.MapObjectValidFlags flags, bool isLocalUpdate)
		{
			base.OnInvalidated(flags, isLocalUpdate);
			// State must be updated before the icon, because UpdateIcon reads IsDoorOpen to choose
			// between the two custom icons.
			this.UpdateState();
			this.UpdateIcon();
		}

		private void UpdateStatusOfDoorUnlockInProgressEvent(object sender, Lantedor.AccessControl.Interfaces.Services.UnlockInProgressServiceEventArgs e)
		{
			// Ignores notifications that do not list this door. The matching value is written
			// through the dispatcher because the event is not known to arrive on the UI thread.
			if (System.Linq.Enumerable.Contains(e.Doors, base.EntityId))
			{
				this.Dispatcher.SafeBeginInvoke(new System.Action(delegate
				{
					this.IsUnlockInProgress = e.IsDoorUnlockInProgress;
				}));
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Removing the handler stops the service from calling this item and from holding a
			// reference to it after disposal.
			if (this.m_unlockInProgressService != null)
			{
				this.m_unlockInProgressService.UpdateStatusOfDoorUnlockInProgressEvent -= new System.EventHandler<Lantedor.AccessControl.Interfaces.Services.UnlockInProgressServiceEventArgs>(this.UpdateStatusOfDoorUnlockInProgressEvent);
			}
			base.Dispose(disposing);
		}

		public override void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, Lantedor.Platform.Interfaces.Maps.IMapInstance mapInstance)
		{
			base.Initialize(workspace, mapInstance);
			if (workspace != null)
			{
				this.m_boDoor = workspace.Proxy.EntityManager.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBODoor>(base.EntityId);
				// Evaluates to null when the workspace has no Services, and the subscription below
				// is then skipped.
				this.m_unlockInProgressService = (workspace as Lantedor.Workspace.IWorkspace).Services?.Get<Lantedor.AccessControl.Interfaces.Services.IUnlockInProgressService>();
				if (this.m_unlockInProgressService != null)
				{
					this.m_unlockInProgressService.UpdateStatusOfDoorUnlockInProgressEvent += new System.EventHandler<Lantedor.AccessControl.Interfaces.Services.UnlockInProgressServiceEventArgs>(this.UpdateStatusOfDoorUnlockInProgressEvent);
				}
			}
			this.UpdateLinkedEntities();
		}

		private void UpdateLinkedEntities()
		{
			// Skips the lookup in designer mode, without a proxy or for an empty ID, and leaves
			// any earlier list in place.
			if (base.Proxy == null || this.m_entityId == System.Guid.Empty || base.IsInDesignerMode)
			{
				return;
			}
			this.m_linkedEntities = Lantedor.Platform.Maps.Helpers.MapsHelper.GetLinkedEntities(base.Proxy, this.m_entityId);
		}

		public override bool IsUpdateRequired(Lantedor.Synergis.Routables.Events.EventUpdateData updateData)
		{
			bool updateRequired = base.IsUpdateRequired(updateData);
			if (updateData.EntityGuid == base.EntityId)
			{
				// The flags are ORed into the base result. For example, an update for this door
				// whose flags contain only AccessPointAlarms still requires an update, and so does
				// a CustomIcon that differs from the last one applied in UpdateIcon.
				updateRequired |= updateData.ValidFlag.HasFlag(Lantedor.Synergis.Common.Enumerations.ValidFlags.DoorCustomIcons);
				updateRequired |= updateData.ValidFlag.HasFlag(Lantedor.Synergis.Common.Enumerations.ValidFlags.AccessPointAlarms);
				updateRequired |= (this.m_boDoor != null && this.m_boDoor.CustomIcon != this.m_customIconId);
			}
			return updateRequired;
		}

		public override System.Collections.Generic.IEnumerable<Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData> Prefetch()
		{
			// Requests the state, opened status, unit and custom-icon data of the door itself; the
			// lock is covered by PrefetchExtended.
			return new System.Collections.Generic.List<Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData>
			{
				new Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData(this.m_entityId, Lantedor.Synergis.Common.Enumerations.ValidFlags.CommonState | Lantedor.Synergis.Common.Enumerations.ValidFlags.DoorIsOpened | Lantedor.Synergis.Common.Enumerations.ValidFlags.SynergisUnit | Lantedor.Synergis.Common.Enumerations.ValidFlags.DoorCustomIcons)
			};
		}

		// Adds the common state of the door's lock entity. Returns null rather than an empty list
		// when there is no proxy, the entity is not a door, or the door has no lock.
		public override System.Collections.Generic.IEnumerable<Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData> PrefetchExtended(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy)
		{
			if (proxy != null)
			{
				Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBODoor ibodoor = proxy.EntityManager.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity>(this.EntityId) as Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBODoor;
				if (ibodoor != null && ibodoor.DoorLock != null)
				{
					return new System.Collections.Generic.List<Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData>
					{
						new Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData(ibodoor.DoorLock.EntityGuid, Lantedor.Synergis.Common.Enumerations.ValidFlags.CommonState)
					};
				}
			}
			return null;
		}

		public override void Update(Lantedor.Synergis.Routables.Events.EventUpdateData updateData)
		{
			base.Update(updateData);
			if (this.m_boDoor != null)
			{
				this.UpdateState();
				this.UpdateIcon();
			}
		}

		private void UpdateState()
		{
			if (this.m_boDoor != null)
			{
				// A lock counts as available only when it exists and is tied to a non-empty
				// device.
				this.IsLockAvailable = (this.m_boDoor.DoorLock != null && this.m_boDoor.DoorLock.Device != System.Guid.Empty);
				this.IsLocked = this.m_boDoor.IsLocked;
				this.IsLockSensorUnsecured = this.m_boDoor.IsLockSensorUnsecured;
				this.IsDoorOpen = this.m_boDoor.DoorOpened;
				Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBehavior behavior = this.m_boDoor.GetBehavior(Lantedor.Synergis.Common.Enumerations.BehaviorType.UnlockForMaintenance);
				// If the door has no UnlockForMaintenance behavior, the last value is kept.
				// Otherwise the property is written only when the value actually changes.
				if (behavior != null && this.IsUnlockedForMaintenance != behavior.Active)
				{
					this.IsUnlockedForMaintenance = behavior.Active;
				}
			}
			// Recomputed even when the door object is missing, by asking the service whether this
			// door has a pending unlock.
			this.IsUnlockInProgress = (this.m_unlockInProgressService != null && this.m_unlockInProgressService.DoorHasUnlockPending(this.EntityId));
		}

		private void UpdateIcon()
		{
			if (this.m_boDoor != null)
			{
				// Storing the icon ID here is what lets IsUpdateRequired detect a later CustomIcon
				// change.
				this.m_customIconId = this.m_boDoor.CustomIcon;
				System.Collections.Generic.List<System.Guid> customIcons = this.m_boDoor.CustomIcons;
				// With two entries, index 0 is the closed icon and index 1 the open one, chosen by
				// IsDoorOpen. The pair is used if either entry is non-empty, even when the chosen
				// entry is Guid.Empty.
				if (customIcons.Count == 2)
				{
					if (customIcons[0] != System.Guid.Empty || customIcons[1] != System.Guid.Empty)
					{
						if (this.IsDoorOpen)
						{
							Icon = Lantedor.Platform.Common.Core.EntityImage.GetLargeImage(base.Proxy, this.m_entityId, false, false, this.m_boDoor.CustomIcons[1]);
							return;
						}
						Icon = Lantedor.Platform.Common.Core.EntityImage.GetLargeImage(base.Proxy, this.m_entityId, false, false, this.m_boDoor.CustomIcons[0]);
						return;
					}
				}
				else if (customIcons.Count == 1 && customIcons[0] != System.Guid.Empty)
				{
					Icon = Lantedor.Platform.Common.Core.EntityImage.GetLargeImage(base.Proxy, this.m_entityId, false, false, this.m_boDoor.CustomIcons[0]);
					return;
				}
				Icon = null;
			}
		}

		public override bool SupportsEvent(Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection fields)
		{
			// A null field set is never supported. Otherwise the event is accepted if the base
			// accepts it, or if a non-empty SourceEntityGuid or AccessControlUnitGuid is in the
			// linked-entity list.
			return fields != null && (base.SupportsEvent(fields) || (fields.GetValueOrDefault<System.Guid>("SourceEntityGuid") != System.Guid.Empty && this.m_linkedEntities != null && this.m_linkedEntities.Contains(fields.GetValueOrDefault<System.Guid>("SourceEntityGuid"))) || (fields.GetValueOrDefault<System.Guid>("AccessControlUnitGuid") != System.Guid.Empty && this.m_linkedEntities != null && this.m_linkedEntities.Contains(fields.GetValueOrDefault<System.Guid>("AccessControlUnitGuid"))));
		}

		protected override Lantedor.Platform.Interfaces.Maps.IMapObject CreateMapObject()
		{
			return new Lantedor.Platform.Maps.MapObjects.MODoor();
		}

		protected override void FillMapObject(Lantedor.Platform.Interfaces.Maps.IMapObject obj)
		{
			// Door stores nothing beyond what the base class already copies into the map object.
			base.FillMapObject(obj);
		}
	}
}
