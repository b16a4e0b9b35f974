/*
 * Connects a map bubble control to one map object view and, optionally, a tile box whose content
 * is shown in the bubble. Attach records the view and map instance, places the bubble, swaps the
 * tile box content while moving video event handlers from the old content to the new, and then
 * shows the bubble. Refresh places the bubble again from the stored view and map instance. Detach
 * disposes the bubble and empties the tile box. Every video content that is subscribed gets its
 * SynchronizeVideo reset to false each time it raises SynchronizeVideoChanged.
 */
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using System.Windows;
using System;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// A base class for bubble control host.
    /// A bubble host is responsible to interconnect and synchronize one or more components with the bubble control.
    /// For example: the TileBubbleHost allow to attach a tile content to the bubble and to interconnect the playback time of the tile and the bubble.
    /// </summary>
    public abstract class BubbleHost
    {
        public MapBubbleControl Bubble
        {
            get;
            set;
        }
    }

    public sealed class TileBubbleHost : BubbleHost
    {
        private TileBox m_tileBox;
        private IMapInstance m_mapInstance;

        /// <summary>
        /// True while a view is attached. Only Attach sets View, and only Detach clears it, and
        /// Detach does so only when the bubble was already Collapsed.
        /// </summary>
        public bool IsInUse
        {
            get
            {
                return View != null;
            }
        }

        public TileBox TileBox
        {
            get
            {
                return m_tileBox;
            }
        }

        public IMapObjectView View
        {
            get;
            private set;
        }

        public TileBubbleHost(MapBubbleControl bubble, TileBox tileBox)
        {
            Bubble = bubble;
            m_tileBox = tileBox;
        }

        /// <summary>
        /// Attachs the specified map object.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="mapInstance"> The map instance.</param>
        public void Attach(ITileMapObjectView view, IMapInstance mapInstance)
        {
            // Content is taken from the view itself. If the view returns null, nothing happens:
            // View is not set and the bubble keeps its current state.
            if (Bubble != null)
            {
                ITileContentGroup content = view.RetrieveContent();
                if (content != null)
                {
                    Attach(view, mapInstance, content);
                }
            }
        }

        public void Attach(IMapObjectView view, IMapInstance mapInstance, ITileContentGroup content)
        {
            MapBubbleControl bubble = Bubble;

            if (bubble != null)
            {
                View = view;
                m_mapInstance = mapInstance;

                // Polygon: the bubble is attached with the default position.
                if (view is PolygonShapeItem)
                {
                    Bubble.Position = Lantedor.Windows.Controls.BubblePosition.Default;
                    Bubble.Attach(mapInstance, view);
                }
                else
                {
                    // Non-polygon views are anchored at view.Location. The size comes from
                    // MapsHelper's real size when UseDefaultBounds is set, otherwise from the
                    // width and height of GetBounds.
                    if (view.UseDefaultBounds)
                    {
                        Size size = MapsHelper.GetMapObjectViewRealSize(view);
                        bubble.Attach(mapInstance, view.Location, size.Width, size.Height);
                    }
                    else
                    {
                        Rect rect = view.GetBounds();
                        bubble.Attach(mapInstance, view.Location, rect.Width, rect.Height);
                    }
                }

                if (m_tileBox != null)
                {
                    // Callers of this overload may pass null content. A tile view then supplies
                    // its own content, but other views leave it null.
                    if (content == null && view is ITileMapObjectView)
                    {
                        content = ((ITileMapObjectView)view).RetrieveContent();
                    }
                    // The content is replaced only when the box is empty or the old or new group
                    // is IEventContent. For example, if the box holds a non-event group and the
                    // new content is also non-event, the old group stays. Handlers are removed
                    // from the old group before it is replaced, so it stops resetting video
                    // synchronization.
                    if (m_tileBox.ContentGroup == null || m_tileBox.ContentGroup is IEventContent || content is IEventContent)
                    {
                        UnsubscribeTileContent(m_tileBox.ContentGroup);
                        m_tileBox.ContentGroup = content;
                        SubscribeTileContent(content);
                    }
                }

                // The bubble is made visible only after it has been positioned.
                bubble.Visibility = Visibility.Visible;
            }
        }

        public void Refresh()
        {
            // Does nothing before a first Attach with a non-null bubble, or once Detach has set
            // Bubble to null.
            if (m_mapInstance != null && View != null && Bubble != null)
            {
                if (View is PolygonShapeItem)
                {
                    Bubble.Position = Lantedor.Windows.Controls.BubblePosition.Default;
                    Bubble.Attach(m_mapInstance, View);
                }
                else
                {
                    if (View.UseDefaultBounds)
                    {
                        Size size = MapsHelper.GetMapObjectViewRealSize(View);
                        Bubble.Attach(m_mapInstance, View.Location, size.Width, size.Height);
                    }
                    else
                    {
                        Rect rect = View.GetBounds();
                        Bubble.Attach(m_mapInstance, View.Location, rect.Width, rect.Height);
                    }
                }
            }
        }

        public void Detach()
        {
            MapBubbleControl bubble = Bubble;

            if (bubble != null)
            {
                // A bubble that is already Collapsed also drops its view, so IsInUse becomes
                // false. Otherwise the bubble is only hidden and View remains, so IsInUse stays
                // true.
                if (bubble.Visibility == Visibility.Collapsed)
                {
                    View = null;
                }
                else
                {
                    bubble.Visibility = Visibility.Hidden;
                }

                // Once Bubble is null, Attach and Refresh do nothing on this host.
                bubble.Dispose();
                Bubble = null;
            }

            if (m_tileBox != null)
            {
                // Handlers are removed before the group is dropped. Clearing m_tileBox makes later
                // Attach calls skip the tile box step.
                UnsubscribeTileContent(m_tileBox.ContentGroup);
                m_tileBox.ContentGroup = null;
                m_tileBox = null;
            }
        }

        private void SubscribeTileContent(ITileContentGroup contentGroup)
        {
            if (contentGroup != null)
            {
                var contents = contentGroup.Contents;
                // A null Contents list is skipped. Only IVideoContent items get the handler, and
                // every other item is ignored.
                contents?.ForEach(tileContent =>
                {
                    var videoContent = tileContent as IVideoContent;
                    if (videoContent != null)
                    {
                        videoContent.SynchronizeVideoChanged += OnSynchronizedVideoChanged;
                    }
                });
            }
        }

        private void UnsubscribeTileContent(ITileContentGroup contentGroup)
        {
            if (contentGroup != null)
            {
                var contents = contentGroup.Contents;
                contents?.ForEach(tileContent =>
                {
                    var videoContent = tileContent as IVideoContent;
                    if (videoContent != null)
                    {
                        videoContent.SynchronizeVideoChanged -= OnSynchronizedVideoChanged;
                    }
                });
            }
        }

        /// <summary>
        /// The sender is the subscribed video content. Any other sender type is ignored.
        /// </summary>
        private void OnSynchronizedVideoChanged(object sender, EventArgs e)
        {
            var videoContent = sender as IVideoContent;
            if (videoContent != null)
            {
                videoContent.SynchronizeVideo = false;
            }
        }
    }
}
