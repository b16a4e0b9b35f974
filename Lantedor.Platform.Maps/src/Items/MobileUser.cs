/*
 * Shows a mobile user on the map as a fixed 32-pixel item, with the linked user's thumbnail as its
 * icon and a MobileUserViewer as its popup. Data comes from an MOMobileUser map object through the
 * constructor and OnInvalidated, and from entity update events through IsUpdateRequired and
 * Update. Both paths end in UpdatePopup(false). ShowContent, and OpenTile when the item is
 * selected, call UpdatePopup(true) to build, activate and show the viewer. The viewer is built
 * once and reused until Dispose, while icon loading runs on DispatcherThreadPool and hands the
 * bitmap back to the dispatcher.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Platform.Common;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Controls;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Windows.Data;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Threading;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace Lantedor.Platform.Maps.Items
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
    /// <summary>
    /// The layer GUID here is the same one LayerId returns, so the item and its layer attribute
    /// agree.
    /// </summary>
    [Lantedor.Synergis.Common.Enumerations.MapLayer("{0CFD4CFF-06BA-4636-AD80-C90AA2E422C1}", 106, 2700)]
    [Lantedor.Synergis.Common.Config.Enumerations.FeatureAvailability(new string[]
    {
        "{70D1C2F8-A54E-4F9D-98BC-5CC7FA95B654}",
        "F2F08CAC-A74A-4BBD-8BEC-8804CE99039E"
    })]
    public class MobileUser : EntityMapItem, IContentSupport
    {
        // Null until EnsureContentBuilt first creates it, then reused for every later popup, and
        // null again after Dispose.
        private MobileUserViewer m_popupContent;

        // Copied from the map object only in the constructor. OnInvalidated does not refresh it,
        // yet each popup update passes it to the viewer.
        public Guid ApplicationId
        {
            get;
            set;
        }

        // Set in the constructor and again on each OnInvalidated, and passed to the viewer with
        // each popup update.
        public DateTime LastUpdate
        {
            get;
            set;
        }

        public override Guid LayerId
        {
            get
            {
                return new Guid("{0CFD4CFF-06BA-4636-AD80-C90AA2E422C1}");
            }
        }

        // A new single-entry list is built on every read, so changing the returned list does not
        // affect the item.
        public override IList<EntityType> SupportedEntityTypes
        {
            get
            {
                return new List<EntityType>
                {
                    EntityType.User
                };
            }
        }

        // The item type is the mobile user type, while the entity it tracks, per
        // SupportedEntityTypes, is an ordinary User.
        public override Guid Type
        {
            get
            {
                return EntityTypeId.MobileUser;
            }
        }

        protected override bool SupportHideEvents
        {
            get
            {
                return false;
            }
        }

        // Makes WPF look up a default style keyed on this type, and OnApplyTemplate expects that
        // style's template to hold PART_Ellipse.
        static MobileUser()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MobileUser), new FrameworkPropertyMetadata(typeof(MobileUser)));
        }

        public MobileUser()
        {
        }

        public MobileUser(Guid entityId) : base(entityId)
        {
        }

        // A null map object still goes to the base constructor. Only copying ApplicationId and
        // LastUpdate is skipped, so both keep their default values.
        public MobileUser(MOMobileUser mobileUser) : base(mobileUser)
        {
            if (mobileUser != null)
            {
                this.ApplicationId = mobileUser.ApplicationId;
                this.LastUpdate = mobileUser.LastUpdate;
            }
        }

        // The viewer is released only on an explicit dispose, before the base class cleans up.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_popupContent?.Dispose();
                m_popupContent = null;
            }
            base.Dispose(disposing);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The as cast leaves EllipseSelection null when there is no template or PART_Ellipse
            // is not an Ellipse.
            this.EllipseSelection = (base.Template?.FindName("PART_Ellipse", this) as Ellipse);
        }

        protected override void OnInvalidated(MapObjectValidFlags flags, bool isLocalUpdate)
        {
            base.OnInvalidated(flags, isLocalUpdate);
            MOMobileUser mOMobileUser = this.MapObject as MOMobileUser;
            if (mOMobileUser != null)
            {
                Guid? linkId = mOMobileUser.Link;
                // The map item follows the user the map object links to. With no link, EntityId
                // becomes Guid.Empty.
                base.EntityId = (linkId ?? Guid.Empty);
                this.LastUpdate = mOMobileUser.LastUpdate;
            }
            // Passing false only refreshes a popup that is already displayed and never opens a new
            // one.
            UpdatePopup(false);
        }

        public override void HideAllNotification()
        {
            // Hiding a notification also deselects the item, so the popup and the selection stay
            // consistent.
            Unselect();
            base.HideAllNotification();
        }

        public override void HideNotification()
        {
            Unselect();
            base.HideNotification();
        }

        // A base decision to update always wins. Otherwise only events for this item's own user
        // are checked further.
        public override bool IsUpdateRequired(EventUpdateData updateData)
        {
            bool updateRequired = base.IsUpdateRequired(updateData);
            if (updateRequired)
            {
                return true;
            }
            Guid entityId = this.EntityId;
            if (updateData.EntityGuid == entityId)
            {
                // With no proxy, or no user found, entity is null and no update is asked for.
                IBOUser entity = this.Proxy?.EntityManager.GetEntity<IBOUser>(entityId);
                // The user's thumbnail changing from the one last loaded forces an update, so a
                // new photo is picked up.
                if (entity != null && entity.ThumbnailId != m_customIconId)
                {
                    updateRequired = true;
                }
            }
            return updateRequired;
        }

        // Opens the popup directly, whether or not the item is selected.
        public void ShowContent()
        {
            UpdatePopup(true);
        }

        public override bool SupportsEvent(FieldsCollection fields)
        {
            return false;
        }

        // Order matters: the base update runs first, the icon reload is queued in the background,
        // then an open popup is refreshed right away.
        public override void Update(EventUpdateData updateData)
        {
            base.Update(updateData);
            RefreshCustomIcon();
            UpdatePopup(false);
        }

        protected override IMapObject CreateMapObject()
        {
            return new MOMobileUser();
        }

        protected override bool Display()
        {
            return OpenTile();
        }

        protected override bool DisplayOnSpecificMonitor(int monitorId, bool allowRemoteMonitor = false)
        {
            return OpenTile();
        }

        protected override void Init()
        {
            base.Init();
            // Setting both the minimum and the maximum to 32 locks the item at 32 by 32, whatever
            // size the layout offers.
            base.MinHeight = 32.0;
            base.MinWidth = 32.0;
            base.MaxHeight = 32.0;
            base.MaxWidth = 32.0;
        }

        // Display and DisplayOnSpecificMonitor both land here and ignore the monitor. Selected
        // opens the popup, otherwise the popup is hidden and deactivated.
        protected override bool OpenTile()
        {
            // Without a workspace, or later without a map host, nothing is shown and false is
            // returned.
            if (base.Workspace == null)
            {
                return false;
            }
            bool result = false;
            if (MapHost != null)
            {
                if (IsSelected)
                {
                    result = UpdatePopup(true);
                }
                else
                {
                    MapHost.HideNotification(this);
                    m_popupContent?.Deactivate();
                    result = true;
                }
            }
            return result;
        }

        protected override void RefreshCustomIcon()
        {
            // Pending icon loads for this item are dropped first, so only the newest request sets
            // Icon when updates come quickly.
            DispatcherThreadPool.Default.ClearPendingTasks(this);
            DispatcherThreadPool.Default.Enqueue(new Task(delegate
            {
                Guid entityId = this.EntityId;
                IBOUser entity = this.Proxy?.EntityManager.GetEntity<IBOUser>(entityId);
                // If the user cannot be found, Icon keeps its current image.
                if (entity != null)
                {
                    // The thumbnail id is recorded even if the file is missing, so
                    // IsUpdateRequired does not keep asking for the same absent photo.
                    m_customIconId = entity.ThumbnailId;
                    byte[] fileContents = this.Proxy.FileCacheManager.GetFile(entity.ThumbnailId)?.FileContents;
                    if (fileContents != null)
                    {
                        BitmapImage bImg = new BitmapImage();
                        MemoryStream mStream = new MemoryStream(fileContents);
                        bImg.BeginInit();
                        // Decoding at 28 pixels wide fits the photo inside the 32-pixel item.
                        // Freeze lets the bitmap built on the pool thread be used on the UI
                        // thread.
                        bImg.DecodePixelWidth = 28;
                        bImg.StreamSource = mStream;
                        bImg.EndInit();
                        bImg.Freeze();
                        // This delegate runs on a pool thread, so Icon is set through the item's
                        // dispatcher.
                        base.Dispatcher.BeginInvoke(new Action(delegate
                        {
                            Icon = bImg;
                        }), new object[0]);
                    }
                    else
                    {
                        // With no thumbnail file in the cache, the generic mobile user image is
                        // shown.
                        base.Dispatcher.BeginInvoke(new Action(delegate
                        {
                            Icon = ImageProvider.GetImageSource(Images.LargeImage.MobileUser);
                        }), new object[0]);
                    }
                }
            }), this, DispatcherThreadPool.Priority.Background);
        }

        // The viewer is given the workspace and this item once, when it is built. Later calls
        // return at once.
        private void EnsureContentBuilt()
        {
            if (m_popupContent != null)
            {
                return;
            }
            MobileUserViewer mobileUserViewer = new MobileUserViewer();
            mobileUserViewer.Initialize(base.Workspace, this);
            m_popupContent = mobileUserViewer;
        }

        // Deactivates the viewer, then removes this item from the host's selection. Each step is
        // skipped when its object is null.
        private void Unselect()
        {
            m_popupContent?.Deactivate();
            MapHost?.RemoveSelection(new MobileUser[]
            {
                this
            });
        }

        private bool UpdatePopup(bool open = true)
        {
            // With open false, the popup is refreshed only if the host already shows a
            // notification for this item. Otherwise it is deactivated and false is returned.
            if (MapHost != null && (open || MapHost.HasNotification(this)))
            {
                EnsureContentBuilt();
                if (m_popupContent != null)
                {
                    // The viewer gets the current EntityId. This is Guid.Empty when the map object
                    // has no link.
                    m_popupContent.Update(this.EntityId, ApplicationId, LastUpdate);
                    if (open)
                    {
                        // Only an explicit open activates the viewer, so a background refresh
                        // leaves its activation as it was.
                        m_popupContent.Activate();
                    }
                    // Both an open and a refresh pass the reused viewer to the host again, so the
                    // displayed content stays the same instance.
                    MapHost.DisplayContent(this, m_popupContent, null, true, false, true);
                    return true;
                }
            }
            // Reached with no host, or on a refresh when the host shows no notification for this
            // item.
            m_popupContent?.Deactivate();
            return false;
        }
    }
}
