/*
 * Hosts adorners and side panels in a separate window, outside the adorned elements' own visual
 * tree. The constructor makes that window's content a RatioViewboxContainer around a main grid,
 * which holds an adorner grid plus any plain elements. Each adorner is recorded twice, by adorned
 * element and by z-order, and the z-order record decides where it is inserted among the adorner
 * grid's children. After each layout pass, adorners whose adorned element changed render size are
 * invalidated and remeasured. Side panels are rewrapped and shown through content presenters at a
 * high z-order, and UpdateClip keeps the adorner grid out of the taskbar area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using Lantedor.Drawing;
using Lantedor.Epsilon.Common.Interfaces.Monitors;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Overlay
{
    public class SimpleOverlayAdornerLayer : FrameworkElement
    {
        /// <summary>
        /// Z-order given to every side panel presenter, both as Panel.ZIndex and as its key in
        /// m_zOrderMap, so presenters sort after adorners added with lower values such as the
        /// default 0.
        /// </summary>
        private const int SidePanelZIndex = 100_000;

        /// <summary>
        /// Record shared by both lookup maps for one adorner: the same instance sits in the
        /// adorned-element list and in the z-order list.
        /// </summary>
        internal sealed class AdornerInfo
        {
            private readonly Adorner m_adorner;
            /// <summary>
            /// Adorned element's render size when the adorner was last invalidated;
            /// UpdateElementAdorners compares the current size against it to skip unchanged
            /// elements.
            /// </summary>
            private Size m_computedSize;
            private int m_zOrder;

            internal Adorner Adorner
            {
                get { return m_adorner; }
            }

            internal Size RenderSize
            {
                get { return m_computedSize; }
                set { m_computedSize = value; }
            }

            internal int ZOrder
            {
                get { return m_zOrder; }
                set { m_zOrder = value; }
            }

            internal AdornerInfo(Adorner adorner)
            {
                this.m_adorner = adorner;
            }
        }

        //Window
        private Window m_window;
        /// <summary>
        /// Window whose IMonitorWindow data drives UpdateClip; when it is null,
        /// UpdateElementAdorners never invalidates anything.
        /// </summary>
        private readonly Window m_parentwindow;

        //Store
        private readonly Grid m_mainGrid = new Grid();
        /// <summary>
        /// Holds every adorner, in child order kept in step with m_zOrderMap; only this grid is
        /// clipped, so elements added with Add(UIElement) to the main grid are not.
        /// </summary>
        private readonly Grid m_adornersGrid = new Grid();

        //Save adorner info
        private readonly HybridDictionary m_elementMap = new HybridDictionary(10);
        /// <summary>
        /// Maps each z-order to an ArrayList of AdornerInfo in insertion order; SortedList keeps
        /// the keys ascending, which AddAdornerToVisualTree uses to find the neighbouring lower
        /// z-order. m_elementMap above maps each adorned element to its own ArrayList.
        /// </summary>
        private readonly SortedList m_zOrderMap = new SortedList(10);

        //SidePanels
        private readonly Dictionary<SidePanel, OverlayAdornerContentPresenter> m_sidePanels =
            new Dictionary<SidePanel, OverlayAdornerContentPresenter>();

        //Clip
        private bool m_ignoreClip;

        /// <summary>
        /// Setting a different value reapplies the clip with forceUpdate, which also invalidates
        /// every registered adorner; setting the current value does nothing.
        /// </summary>
        public bool IgnoreClip
        {
            get
            {
                return this.m_ignoreClip;
            }
            set
            {
                if (this.m_ignoreClip != value)
                {
                    this.m_ignoreClip = value;

                    //Refresh clip
                    this.UpdateClip(true);
                }
            }
        }

        /// <summary>
        /// Without a minimum size the RatioViewboxContainer is created inactive.
        /// </summary>
        internal SimpleOverlayAdornerLayer(SimpleOverlayAdornerDecorator parent, Window window,
            Window parentwindow)
            : this(parent, window, parentwindow, null)
        {
        }

        /// <summary>
        /// Root that adorned elements must descend from to be updated; a null parent turns
        /// UpdateAdorner into a no-op.
        /// </summary>
        private readonly SimpleOverlayAdornerDecorator m_parent;

        /// <summary>
        /// Replaces the window's existing content with the container built here, so the window
        /// shows only this layer's grids.
        /// </summary>
        internal SimpleOverlayAdornerLayer(SimpleOverlayAdornerDecorator parent, Window window,
            Window parentwindow, Size? minimumSize)
        {
            m_parent = parent;
            m_window = window;
            m_parentwindow = parentwindow;

            // The container is active only when a minimum size is supplied, and only then receives
            // one.
            var ratioViewboxContainer = new RatioViewboxContainer
                                        {
                                            Content = m_mainGrid,
                                            IsActive = minimumSize.HasValue
                                        };

            if(minimumSize.HasValue)
            {
                ratioViewboxContainer.MinimumSize = minimumSize.Value;
            }

            // The adorner grid is the main grid's first child, so elements later added with
            // Add(UIElement) come after it in child order and draw above it unless their ZIndex
            // says otherwise.
            m_mainGrid.Children.Add(m_adornersGrid);

            m_window.Content = ratioViewboxContainer;

            this.LayoutUpdated += OnLayoutUpdated;
        }

        /// <summary>
        /// Adorners added this way use z-order 0, below side panel presenters.
        /// </summary>
        public void Add(Adorner adorner)
        {
            this.Add(adorner, 0);
        }

        /// <summary>
        /// Add a visual child.
        /// </summary>
        /// <param name="element">Element to add as a child</param>
        public void Add(UIElement element)
        {
            // Plain elements go straight into the main grid and are not entered in either map, so
            // layout updates and clipping never touch them.
            m_mainGrid.Children.Add(element);
        }

        /// <summary>
        /// Remove a visual child.
        /// </summary>
        /// <param name="element">Element to remove</param>
        public void Remove(UIElement element)
        {
            m_mainGrid.Children.Remove(element);
        }

        // Remove an adorner for an element in the adorner layer.
        public void Remove(Adorner adorner)
        {
            // Lookup goes through the adorner's current AdornedElement; an adorner that is not
            // registered there is silently ignored. Both map entries are removed before the grid
            // child, and empty lists drop their keys.
            if (adorner == null)
                throw new ArgumentNullException("adorner");

            var infos = m_elementMap[adorner.AdornedElement] as ArrayList;

            if(infos != null)
            {
                var adornerInfo = GetAdornerInfo(infos, adorner);

                if(adornerInfo != null)
                {
                    //Remove the adorner info
                    RemoveAdornerInfo(m_elementMap, adorner, adorner.AdornedElement);
                    RemoveAdornerInfo(m_zOrderMap, adorner, adornerInfo.ZOrder);

                    //Remove the adorner
                    m_adornersGrid.Children.Remove(adorner);

                    //Update visual tree
                    RemoveLogicalChild(adorner);
                }
            }
        }

        /// <summary>
        /// Starts at the visual's parent, so a decorator passed in is not matched to itself, and
        /// returns the layer of the nearest decorator ancestor. It returns null when none is found
        /// or when a parent that is not a Visual ends the walk.
        /// </summary>
        public static SimpleOverlayAdornerLayer GetAdornerLayer(Visual visual)
        {
            if (visual == null)
                throw new ArgumentNullException("visual");

            var parent = VisualTreeHelper.GetParent(visual) as Visual;

            for (; parent != null; parent = VisualTreeHelper.GetParent(parent) as Visual)
            {
                if (parent is SimpleOverlayAdornerDecorator)
                {
                    return ((SimpleOverlayAdornerDecorator) parent).AdornerLayer;
                }
            }

            return null;
        }

        public void AddSidePanel(SidePanel pane)
        {
            this.AddSidePanel(pane, true);
        }

        /// <summary>
        /// Acts only when the pane has SideContent. That content moves into an overlay presenter,
        /// and the pane gets a DockPanel wrapper in its place, which is why SideContent is set to
        /// null first: an element can have only one parent at a time.
        /// </summary>
        public void AddSidePanel(SidePanel pane, bool stretchWidth)
        {
            var sideContent = pane.SideContent;
            if (sideContent != null)
            {
                //Adjust to adorner
                pane.SideContent = null;

                // The wrapper never gets narrower than the pane's minimum side size.
                var dockPanel = new DockPanel {MinWidth = pane.SideMinSize};

                if(!stretchWidth)
                {
                    sideContent.Width = pane.SideMinSize;
                }

                // A 3-unit strip with an almost transparent, non-null background, so it takes
                // mouse hits, unlike the border below whose background is null.
                var itemDragCanvas = new Canvas
                                     {
                                         Width = 3,
                                         Background = new SolidColorBrush(ColorExtensions.GetAlmostTransparent())
                                     };

                var sideEdge = new Border
                               {
                                   Background = null,
                               };

                // The strip docks on the pane's outer side. sideEdge is added last, so with
                // DockPanel's default last-child fill it takes the remaining space; the presenter
                // is given it together with the content.
                if (pane.Position == Position.Left)
                {
                    DockPanel.SetDock(itemDragCanvas, Dock.Left);
                    DockPanel.SetDock(sideEdge, Dock.Right);
                }
                else
                {
                    DockPanel.SetDock(itemDragCanvas, Dock.Right);
                    DockPanel.SetDock(sideEdge, Dock.Left);
                }

                dockPanel.Children.Add(itemDragCanvas);
                dockPanel.Children.Add(sideEdge);

                //Track main window size
                if (stretchWidth)
                {
                    dockPanel.SetBinding(WidthProperty, new Binding
                                                        {
                                                            Source = sideContent,
                                                            Mode = BindingMode.OneWay,
                                                            Path = new PropertyPath(ActualWidthProperty.Name)
                                                        });
                }
                else
                {
                    sideContent.SetBinding(WidthProperty, new Binding
                    {
                        Source = dockPanel,
                        Mode = BindingMode.OneWay,
                        Path = new PropertyPath(ActualWidthProperty.Name)
                    });
                }

                sideContent.SetBinding(HeightProperty, new Binding
                                                       {
                                                           Source = dockPanel,
                                                           Mode = BindingMode.OneWay,
                                                           Path = new PropertyPath(ActualHeightProperty.Name)
                                                       });

                pane.SideContent = dockPanel;

                pane.IsSideVisible = true;

                //Add to adorner layer
                var adornerContentPresenter = new OverlayAdornerContentPresenter(sideEdge, sideContent)
                {
                    ForwardEvents = true,
                    Stretch = stretchWidth
                };
                // Add applies the same z-index again; both use SidePanelZIndex, so the presenter
                // stays above default adorners.
                Panel.SetZIndex(adornerContentPresenter, SidePanelZIndex);
                // Registration is skipped when the pane is already known to this layer.
                AddOverlayAdornerContentPresenter(pane, adornerContentPresenter);
            }
        }

        public static void MoveSidePanel(SidePanel pane, SimpleOverlayAdornerLayer previousLayer, SimpleOverlayAdornerLayer newLayer)
        {
            MoveSidePanel(pane, previousLayer, newLayer, true);
        }

        /// <summary>
        /// If the old layer held the pane, its existing presenter is reused, since the pane's
        /// SideContent is already the wrapper. Otherwise the new layer wraps the pane's current
        /// SideContent from scratch. Either layer may be null, and passing the same layer twice
        /// removes and then re-adds the presenter.
        /// </summary>
        public static void MoveSidePanel(SidePanel pane, SimpleOverlayAdornerLayer previousLayer, SimpleOverlayAdornerLayer newLayer, bool stretch)
        {
            OverlayAdornerContentPresenter adornerContentPresenter = null;

            if (previousLayer != null && previousLayer.m_sidePanels.TryGetValue(pane, out adornerContentPresenter))
            {
                previousLayer.RemoveOverlayAdornerContentPresenter(pane, adornerContentPresenter);
            }

            if (newLayer != null)
            {
                if (adornerContentPresenter == null)
                    newLayer.AddSidePanel(pane, stretch);
                else
                    newLayer.AddOverlayAdornerContentPresenter(pane, adornerContentPresenter);
            }
        }

        /// <summary>
        /// Removes the presenter from the maps and the adorner grid; the pane keeps the DockPanel
        /// wrapper as its SideContent.
        /// </summary>
        public void RemoveSidePanel(SidePanel pane)
        {
            OverlayAdornerContentPresenter adornerContentPresenter;
            if (m_sidePanels.TryGetValue(pane, out adornerContentPresenter))
            {
                Remove(adornerContentPresenter);
                m_sidePanels.Remove(pane);
            }
        }

        /// <summary>
        /// Example with the taskbar docked at the bottom, 40 high, on a 1080-high grid: the clip is
        /// (0, 0, width, 1040). Top gives (0, 40, width, 1040). Right subtracts the taskbar width
        /// from the width. Left starts at the taskbar width and keeps the full width, so only the
        /// left strip is cut. Math.Max stops a taskbar larger than the grid from producing a
        /// negative size; the clip then hides everything. The clip uses the grid's current actual
        /// size, so it must be recomputed after resizes.
        /// </summary>
        public void UpdateClip(bool forceUpdate)
        {
            var monitorWindow = m_parentwindow as IMonitorWindow;
            if (monitorWindow != null)
            {
                //Ignore clip
                if (this.IgnoreClip)
                {
                    this.m_adornersGrid.ClearValue(UIElement.ClipProperty);
                }
                else
                {
                    var taskbarBounds = monitorWindow.TaskbarBounds;
                    var dock = monitorWindow.TaskbarPosition;

                    switch (dock)
                    {
                        case Dock.Top:
                            var topClipHeight = Math.Max(0, this.m_adornersGrid.ActualHeight - taskbarBounds.Height);
                            this.m_adornersGrid.Clip = new RectangleGeometry(new Rect(0, taskbarBounds.Height, this.m_adornersGrid.ActualWidth, topClipHeight));
                            break;

                        case Dock.Bottom:
                            var bottomClipHeight = Math.Max(0, this.m_adornersGrid.ActualHeight - taskbarBounds.Height);
                            this.m_adornersGrid.Clip = new RectangleGeometry(new Rect(0, 0, this.m_adornersGrid.ActualWidth, bottomClipHeight));
                            break;

                        case Dock.Left:
                            this.m_adornersGrid.Clip = new RectangleGeometry(new Rect(taskbarBounds.Width, 0, this.m_adornersGrid.ActualWidth, this.m_adornersGrid.ActualHeight));
                            break;

                        case Dock.Right:
                            var rightClipWidth = Math.Max(0, this.m_adornersGrid.ActualWidth - taskbarBounds.Width);
                            this.m_adornersGrid.Clip = new RectangleGeometry(new Rect(0, 0, rightClipWidth, this.m_adornersGrid.ActualHeight));
                            break;
                    }
                }
            }

            // forceUpdate invalidates all adorners regardless of size change, but only when any
            // are registered.
            if(forceUpdate && this.m_elementMap.Count != 0)
            {
                this.UpdateAdorner(null, true);
            }
        }

        private void AddOverlayAdornerContentPresenter(SidePanel pane, OverlayAdornerContentPresenter adornerContentPresenter)
        {
            // The ContainsKey guard keeps one presenter per pane and stops duplicate event
            // subscriptions.
            if (!m_sidePanels.ContainsKey(pane))
            {
                SubscribeSidePanel(pane);
                m_sidePanels.Add(pane, adornerContentPresenter);
                Add(adornerContentPresenter, SidePanelZIndex);
            }
        }

        private void RemoveOverlayAdornerContentPresenter(SidePanel pane, OverlayAdornerContentPresenter adornerContentPresenter)
        {
            UnsubscribeSidePanel(pane);
            Remove(adornerContentPresenter);
            m_sidePanels.Remove(pane);
        }

        /// <summary>
        /// Iterates over a copy of the z-order map so map changes during arrange cannot break the
        /// loop. Each adorner whose arrange is invalid is placed at the origin with its desired
        /// size.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            var zOrderMapCopy = new DictionaryEntry[m_zOrderMap.Count];
            m_zOrderMap.CopyTo(zOrderMapCopy, 0);
            for (var zOrderArrayIndex = 0; zOrderArrayIndex < zOrderMapCopy.Length; zOrderArrayIndex++)
            {
                var adornerInfos = (ArrayList)zOrderMapCopy[zOrderArrayIndex].Value;

                var infoArrayIndex = 0;
                while (infoArrayIndex < adornerInfos.Count)
                {
                    var adornerInfo = (AdornerInfo)adornerInfos[infoArrayIndex++];

                    if (!adornerInfo.Adorner.IsArrangeValid)
                        adornerInfo.Adorner.Arrange(new Rect(default(Point), adornerInfo.Adorner.DesiredSize));
                }
            }

            return finalSize;
        }

        /// <summary>
        /// Every adorner is measured against the full constraint, while the layer itself asks for
        /// zero size.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            var zOrderMapCopy = new DictionaryEntry[m_zOrderMap.Count];
            m_zOrderMap.CopyTo(zOrderMapCopy, 0);
            for (var zOrderArrayIndex = 0; zOrderArrayIndex < zOrderMapCopy.Length; zOrderArrayIndex++)
            {
                var adornerInfos = (ArrayList)zOrderMapCopy[zOrderArrayIndex].Value;

                var infoArrayIndex = 0;
                while (infoArrayIndex < adornerInfos.Count)
                {
                    var adornerInfo = (AdornerInfo)adornerInfos[infoArrayIndex++];
                    adornerInfo.Adorner.Measure(constraint);
                }
            }

            return new Size();
        }

        //Add an adorner info to the adorner info map
        private void AddAdornerInfo(IDictionary infoMap, AdornerInfo adornerInfo, object key)
        {
            ArrayList infos;
            // The first info for a key creates a one-slot list. Later infos are appended, so list
            // order is insertion order.
            if (infoMap[key] == null)
            {
                infos = new ArrayList(1);
                infoMap[key] = infos;
            }
            else
            {
                infos = (ArrayList)infoMap[key];
            }

            //Add the info
            infos.Add(adornerInfo);
        }

        /// <summary>
        /// Returns whether anything was removed. An emptied list drops its key, so m_zOrderMap only
        /// keeps keys whose lists are non-empty, which AddAdornerToVisualTree relies on when it
        /// reads the last entry of the neighbouring key.
        /// </summary>
        private bool RemoveAdornerInfo(IDictionary infoMap, Adorner adorner, object key)
        {
            var infos = infoMap[key] as ArrayList;
            if (infos != null)
            {
                var adornerInfo = GetAdornerInfo(infos, adorner);
                if (adornerInfo != null)
                {
                    infos.Remove(adornerInfo);
                    if (infos.Count == 0)
                        infoMap.Remove(key);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Linear search by reference equality that returns the first match, or null for a null
        /// list or no match.
        /// </summary>
        private AdornerInfo GetAdornerInfo(ArrayList adornerInfos, Adorner adorner)
        {
            if (adornerInfos != null)
            {
                for (int i = 0; i < adornerInfos.Count; i++)
                {
                    if (((AdornerInfo) adornerInfos[i]).Adorner == adorner)
                        return (AdornerInfo) adornerInfos[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Order matters: the element map entry comes first, then the z-order map and grid
        /// insertion, and finally an unforced update for the adorned element only.
        /// </summary>
        internal void Add(Adorner adorner, int zOrder)
        {
            if (adorner == null)
                throw new ArgumentNullException("adorner");

            //Create the adorninfo
            var adornerInfo = new AdornerInfo(adorner)
                              {
                                  ZOrder = zOrder
                              };

            //Set the z-index
            Panel.SetZIndex(adorner, zOrder);

            //Add the adorner
            AddAdornerInfo(m_elementMap, adornerInfo, adorner.AdornedElement);

            //Update the visual tree
            AddAdornerToVisualTree(adornerInfo, zOrder);

            //Update
            this.UpdateAdorner(adorner.AdornedElement, false);
        }

        //Add the adorner to the visual tree and takes care of rendering order
        private void AddAdornerToVisualTree(AdornerInfo adornerInfo, int zOrder)
        {
            // Example with A and B at z-order 0 and presenter P at 100000. Adding C at 0 appends
            // it to the 0 list and inserts it right after B in the grid. Adding D at 5 creates key
            // 5, whose lower neighbour is 0, so D goes right after that list's last adorner, C.
            // Adding E at -1 makes E the lowest key, so it is inserted at index 0. This assumes
            // every adorner in the maps is also a grid child; IndexOf returns -1 otherwise, and
            // the +1 would make the insert index 0.
            var adorner = adornerInfo.Adorner;

            AddAdornerInfo(m_zOrderMap, adornerInfo, zOrder);

            var infos = (ArrayList)m_zOrderMap[zOrder];

            //Other adorners already share this z-index
            if (infos.Count > 1)
            {
                //Get the previous element
                var beforeIndex = infos.IndexOf(adornerInfo);
                // The new info was just appended to a list holding more than one entry, so
                // beforeIndex is at least 1 here.
                var beforeUIElement = ((AdornerInfo)infos[beforeIndex - 1]).Adorner;
                var visualChildIndex = m_adornersGrid.Children.IndexOf(beforeUIElement) + 1;

                m_adornersGrid.Children.Insert(visualChildIndex, adorner);
            }
            //Insert after the last adorner of the next lower z-index
            else
            {
                var zOrders = m_zOrderMap.GetKeyList();

                var beforeIndex = zOrders.IndexOf(zOrder) - 1;
                if (beforeIndex < 0)
                {
                    m_adornersGrid.Children.Insert(0, adorner);
                }
                else
                {
                    infos = (ArrayList)m_zOrderMap[zOrders[beforeIndex]];
                    var beforeUIElement = ((AdornerInfo)infos[infos.Count - 1]).Adorner;
                    var visualChildIndex = m_adornersGrid.Children.IndexOf(beforeUIElement) + 1;

                    m_adornersGrid.Children.Insert(visualChildIndex, adorner);
                }
            }
        }

        /// <summary>
        /// Throws when the element has no adorner list. Each Remove takes the first info out of
        /// this same list, so the loop runs until the list is empty.
        /// </summary>
        private void Clear(UIElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            var infos = m_elementMap[element] as ArrayList;

            if (infos == null)
                throw new InvalidOperationException("AdornedElementNotFound");

            while (infos.Count > 0)
            {
                var adornerInfo = infos[0] as AdornerInfo;
                Remove(adornerInfo.Adorner);
            }

            m_elementMap.Remove(element);
        }

        /// <summary>
        /// NaN never compares close to any size, so the next NeedsUpdate check for this adorner
        /// returns true until a real size is stored.
        /// </summary>
        internal void InvalidateAdorner(AdornerInfo adornerInfo)
        {
            adornerInfo.Adorner.InvalidateMeasure();
            adornerInfo.Adorner.InvalidateVisual();
            adornerInfo.RenderSize = new Size(Double.NaN, Double.NaN);
        }

        /// <summary>
        /// A null element updates every registered element, iterating over a copied key array so
        /// map changes during the updates do not disturb the loop. Elements outside m_parent are
        /// skipped but stay registered.
        /// </summary>
        public void UpdateAdorner(UIElement element, bool force)
        {
            if (m_parent != null)
            {
                //Update specific element adorner
                if (element != null)
                {
                    //Update the single element if it is part of the tree
                    if (element.IsDescendantOf(m_parent))
                        UpdateElementAdorners(element, force);
                }
                else //Update the complete tree
                {
                    var keys = m_elementMap.Keys;

                    var keyArray = new UIElement[keys.Count];
                    keys.CopyTo(keyArray, 0);

                    var keyArrayIndex = 0;
                    while (keyArrayIndex < keyArray.Length)
                    {
                        var item = keyArray[keyArrayIndex];
                        if (item.IsDescendantOf(m_parent))
                        {
                            UpdateElementAdorners(item, force);
                        }
                        keyArrayIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Example: with 100x50 stored, a current size of 100x50.0000000000001 counts as close and
        /// nothing happens. At 120x50 the adorner is invalidated, 120x50 is stored, and the layer
        /// is remeasured so MeasureOverride and ArrangeOverride process the adorners again. force
        /// skips the size check.
        /// </summary>
        private void UpdateElementAdorners(UIElement element, bool force)
        {
            var mainWindow = m_parentwindow;
            if (mainWindow != null)
            {
                var adornerInfos = m_elementMap[element] as ArrayList;
                if (adornerInfos != null)
                {
                    //Update adorners
                    int index = 0;
                    while (index < adornerInfos.Count)
                    {
                        var adornerInfo = (AdornerInfo)adornerInfos[index];

                        //InvalidateMeasure the adorner only on dimensions change
                        var size = element.RenderSize;
                        if (NeedsUpdate(adornerInfo.Adorner, adornerInfo.RenderSize) || force)
                        {
                            InvalidateAdorner(adornerInfo);

                            adornerInfo.RenderSize = size;

                            //Force arrange adorners
                            InvalidateMeasure();
                        }

                        index++;
                    }
                }
            }
        }

        /// <summary>
        /// Sizes are close only when both width and height are close.
        /// </summary>
        public static bool AreClose(Size size1, Size size2)
        {
            //Compare both dimensions
            bool widthIsClose =  AreClose(size1.Width, size2.Width);
            bool heightIsClose = AreClose(size1.Height, size2.Height);

            return widthIsClose && heightIsClose;
        }


        /// <summary>
        /// The tolerance grows with the magnitudes. For 100 and 100 + 1e-13, delta is (100 + 100 +
        /// 10) × 2.22e-16 ≈ 4.7e-14, and the difference is larger than that, so they are not close.
        /// A difference of 1e-14 is close. NaN is never close, and equal infinities are caught by
        /// the first check.
        /// </summary>
        public static bool AreClose(double value1, double value2)
        {
            //It takes only one math operation to see if they are close
            if (value1 == value2)
                return true;

            //For code clarity, expand out: delta = (abs(value1) + abs(value2) + 10.0) * DBL_EPSILON;
            double delta = ((Math.Abs(value1) + Math.Abs(value2) + 10.0) * 2.2204460492503131E-16);
            double diff = value1 - value2;

            return (-delta < diff) && (delta > diff);
        }

        /// <summary>
        /// Internal and virtual, so a derived layer can replace the size-change test that
        /// UpdateElementAdorners relies on.
        /// </summary>
        internal virtual bool NeedsUpdate(Adorner adorner, Size oldSize)
        {
            return !AreClose(adorner.AdornedElement.RenderSize, oldSize);
        }

        /// <summary>
        /// Only presenters registered in this layer are re-arranged; other panes are ignored.
        /// </summary>
        private void InvalidateSidePanel(SidePanel pane)
        {
            OverlayAdornerContentPresenter adornerContentPresenter;
            if (pane != null && m_sidePanels.TryGetValue(pane, out adornerContentPresenter))
            {
                adornerContentPresenter.InvalidateArrange();
            }
        }

        /// <summary>
        /// Pairs with UnsubscribeSidePanel, which RemoveOverlayAdornerContentPresenter calls; a
        /// null pane is ignored.
        /// </summary>
        private void SubscribeSidePanel(SidePanel pane)
        {
            if (pane != null)
            {
                pane.SideToggling += OnSidePanelToggling;
                pane.SideToggled += OnSidePanelToggled;
            }
        }

        private void UnsubscribeSidePanel(SidePanel pane)
        {
            if (pane != null)
            {
                pane.SideToggling -= OnSidePanelToggling;
                pane.SideToggled -= OnSidePanelToggled;
            }
        }

        /// <summary>
        /// Runs after layout passes with an unforced update, so only size changes cause work. The
        /// InvalidateMeasure this may trigger leads to another pass, which settles once the stored
        /// sizes match.
        /// </summary>
        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            //Update all elements adorners
            if (m_elementMap.Count != 0)
            {
                UpdateAdorner(null, false);
            }
        }

        /// <summary>
        /// Both the toggling and toggled notifications re-arrange the pane's presenter, before and
        /// after the side changes state.
        /// </summary>
        private void OnSidePanelToggling(object sender, EventArgs eventArgs)
        {
            var pane = sender as SidePanel;
            if (pane != null)
            {
                InvalidateSidePanel(pane);
            }
        }

        private void OnSidePanelToggled(object sender, EventArgs eventArgs)
        {
            var pane = sender as SidePanel;
            if (pane != null)
            {
                InvalidateSidePanel(pane);
            }
        }
    }
}
