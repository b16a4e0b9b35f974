/*
 * Hosts adorners and docked pane contents in the given window, keeps them in Z order, and
 * refreshes them when the elements they adorn change size. The constructor sets a ratio viewbox as
 * the window's content; the viewbox holds a main grid, which holds the adorner grid. Each adorner
 * is recorded twice, in m_elementMap under its adorned element and in m_zOrderMap under its Z
 * order, and is inserted into the adorner grid so that grid order follows the sorted Z order. On
 * each LayoutUpdated, and on forced redraws, adorners whose element's render size changed are
 * invalidated. Dockable panes get their content moved into a presenter that is added as an
 * adorner, with pane events subscribed while registered.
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

    /// <summary>
    /// Represents an 2 dimensional (X/Y) placeholder where can be displayed adorners.
    /// </summary>
    public class OverlayAdornerLayer : FrameworkElement
    {
        #region Class AdornerInfo

        /// <summary>
        /// Per-adorner record; the same instance is stored in the adorned element's list and in the
        /// Z order list, so both maps refer to one shared RenderSize and ZOrder.
        /// </summary>
        internal sealed class AdornerInfo
        {
            readonly Adorner m_adorner;
            Size m_computedSize;
            int m_zOrder;

            /// <summary>
            /// Gets the adorner associated with this information.
            /// </summary>
            internal Adorner Adorner { get { return m_adorner; } }

            /// <summary>
            /// Gets or sets a size used to keep track of the element size when rendering.
            /// </summary>
            internal Size RenderSize
            {
                get { return m_computedSize; }
                set { m_computedSize = value; }
            }

            /// <summary>
            /// Gets or sets the Z order of the adorner.
            /// </summary>
            internal int ZOrder
            {
                get { return m_zOrder; }
                set { m_zOrder = value; }
            }

            /// <summary>
            /// Creates a new instance of the AdornerInfo class.
            /// </summary>
            /// <param name="adorner">The adorner associated with this information.</param>
            internal AdornerInfo(Adorner adorner)
            {
                m_adorner = adorner;
            }
        }

        #endregion

        /// <summary>
        /// The default Z index for DockablePanes.
        /// </summary>
        private const int DockablePaneZIndex = 100000;

        /// <summary>
        /// Window whose content is replaced by this layer's viewbox in the constructor.
        /// </summary>
        Window m_window;
        /// <summary>
        /// Window read for taskbar data in UpdateClip; while it is null, UpdateElementAdorners does
        /// nothing.
        /// </summary>
        readonly Window m_parentwindow;
        /// <summary>
        /// Decorator that owns this layer; adorners are updated only for elements that are its
        /// descendants, and no updates run while it is null.
        /// </summary>
        readonly OverlayAdornerDecorator m_parent;

        /// <summary>
        /// Root grid inside the viewbox; elements added through Add(UIElement) go here beside the
        /// adorner grid, outside both maps and outside the clip.
        /// </summary>
        private readonly Grid m_mainGrid = new Grid();
        /// <summary>
        /// Holds only adorners, in ascending Z order, and is the element clipped by UpdateClip.
        /// </summary>
        private readonly Grid m_adornersGrid = new Grid();
        /// <summary>
        /// Adorned element mapped to an ArrayList of AdornerInfo; a key is dropped once its list is
        /// empty.
        /// </summary>
        private readonly HybridDictionary m_elementMap = new HybridDictionary(10);
        /// <summary>
        /// Z order mapped to an ArrayList of AdornerInfo, kept sorted by key; measure and arrange
        /// walk it from lowest to highest, and insertion uses it to find a neighbour.
        /// </summary>
        private readonly SortedList m_zOrderMap = new SortedList(10);
        /// <summary>
        /// Each registered pane mapped to the presenter that now holds its content.
        /// </summary>
        private readonly Dictionary<DockablePane, OverlayAdornerContentPresenter> m_dockablePanes = new Dictionary<DockablePane, OverlayAdornerContentPresenter>();

        private bool m_ignoreClip;

        /// <summary>
        /// Gets or sets a value indicating whether to ignore the taskbar area defined in the Monitor
        /// for positioning adorners.
        /// Set to true for fixed adorners that rely on absolute positioning (eg alarms, notifications, icons).
        /// </summary>
        public bool IgnoreClip
        {
            get { return m_ignoreClip; }
            set
            {
                // Only a real change re-clips and forces every tracked adorner to update.
                if (m_ignoreClip != value)
                {
                    m_ignoreClip = value;
                    UpdateClip(true);
                }
            }
        }

        /// <summary>
        /// Creates a new instance of the AdornerLayer class.
        /// </summary>
        /// <param name="parent">The decorator on which this layer will be placed.</param>
        internal OverlayAdornerLayer(OverlayAdornerDecorator parent, Window window, Window parentwindow)
            : this(parent, window, parentwindow, null)
        {
        }

        /// <summary>
        /// Creates a new instance of the AdornerLayer class.
        /// </summary>
        /// <param name="parent">The decorator on which this layer will be placed.</param>
        /// <param name="minimumSize">Minimum size for this window so adorners can still be placed exactly on parent window.</param>
        internal OverlayAdornerLayer(OverlayAdornerDecorator parent, Window window, Window parentwindow, Size? minimumSize)
        {
            m_parent = parent;
            m_window = window;
            m_parentwindow = parentwindow;
            var ratio = new RatioViewboxContainer();
            ratio.Content = m_mainGrid;
            ratio.IsActive = minimumSize != null;
            if (minimumSize != null)
            {
                ratio.MinimumSize = minimumSize.GetValueOrDefault();
            }
            m_mainGrid.Children.Add(m_adornersGrid);
            m_window.Content = ratio;
            // LayoutUpdated is raised after layout passes on the dispatcher, so size changes of
            // adorned elements are noticed without subscribing to each element.
            LayoutUpdated += OnLayoutUpdated;
        }


        #region Public Methods

        /// <summary>
        /// Adds a new adorner to this layer.
        /// </summary>
        /// <param name="adorner">The adorner to add to this layer.</param>
        public void Add(Adorner adorner)
        {
            // Plain adorners go in at Z order 0, below dockable pane presenters at
            // DockablePaneZIndex.
            Add(adorner, 0);
        }

        /// <summary>
        /// Adds a new element to this layer.
        /// </summary>
        /// <param name="element">The element to add to this layer. It can be an adorner or a simple UIElement.</param>
        public void Add(UIElement element)
        {
            // The element is placed in the main grid, not the adorner grid, so it is not tracked,
            // updated or clipped with the adorners.
            m_mainGrid.Children.Add(element);
        }

        /// <summary>
        /// Removes a UIElement from this layer.
        /// </summary>
        /// <param name="element">The element to remove from this layer.</param>
        public void Remove(UIElement element)
        {
            // Undoes Add(UIElement) only; a value typed as Adorner binds to the other overload.
            m_mainGrid.Children.Remove(element);
        }

        /// <summary>
        /// Removes all adorners associated to a particular adorned element.
        /// </summary>
        /// <param name="adorner">The target adorner.</param>
        public void Remove(Adorner adorner)
        {
            if (adorner == null)
                throw new ArgumentNullException("adorner");

            // The adorner is found under its current AdornedElement; the matching info supplies
            // the Z order key needed to drop it from m_zOrderMap, and an unregistered adorner is
            // ignored without error.
            var adornerInfos = m_elementMap[adorner.AdornedElement] as ArrayList;
            if (adornerInfos != null)
            {
                var adornerInfo = GetAdornerInfo(adornerInfos, adorner);
                if (adornerInfo != null)
                {
                    RemoveAdornerInfo(m_elementMap, adorner, adorner.AdornedElement);
                    RemoveAdornerInfo(m_zOrderMap, adorner, adornerInfo.ZOrder);
                    m_adornersGrid.Children.Remove(adorner);
                    RemoveLogicalChild(adorner);
                }
            }
        }

        /// <summary>
        /// Gets the overlay adorner layer for the given visual.
        /// </summary>
        /// <param name="visual">The element on which the adorner will be applied.</param>
        public static OverlayAdornerLayer GetAdornerLayer(Visual visual)
        {
            if (visual == null) throw new ArgumentNullException("visual");

            // The search starts at the parent, so a decorator passed in itself is not matched; the
            // first OverlayAdornerDecorator found going up wins, and null comes back when none is
            // found, such as for a visual with no parent.
            var element = VisualTreeHelper.GetParent(visual) as Visual;
            while (element != null)
            {
                if (element is OverlayAdornerDecorator)
                {
                    return ((OverlayAdornerDecorator)element).AdornerLayer;
                }
                element = VisualTreeHelper.GetParent(element) as Visual;
            }
            return null;
        }

        public void AddDockablePane(DockablePane pane)
        {
            AddDockablePane(pane, true);
        }

        public void AddDockablePane(DockablePane pane, bool stretchWidth)
        {
            // A pane without content is ignored and never registered.
            var content = pane.DockContent;
            if (content != null)
            {
                // The content is detached from the pane so the presenter can host it; the pane is
                // given a DockPanel placeholder instead.
                pane.DockContent = null;

                var container = new DockPanel();
                container.MinWidth = pane.DockMinSize;
                if (!stretchWidth)
                {
                    content.Width = pane.DockMinSize;
                }

                // Three-pixel strip with a nearly transparent background; unlike the null
                // background of rightMargin, such a brush takes mouse hits.
                var leftMargin = new Canvas
                {
                    Width = 3,
                    Background = new SolidColorBrush(ColorExtensions.GetAlmostTransparent())
                };
                var rightMargin = new Border
                {
                    Background = null
                };

                // The strip docks on the pane's own side and rightMargin on the opposite side;
                // because DockPanel fills its last child by default, rightMargin takes whatever
                // width the strip leaves.
                if (pane.DockSide == DockablePaneSide.Left)
                {
                    DockPanel.SetDock(leftMargin, Dock.Left);
                    DockPanel.SetDock(rightMargin, Dock.Right);
                }
                else
                {
                    DockPanel.SetDock(leftMargin, Dock.Right);
                    DockPanel.SetDock(rightMargin, Dock.Left);
                }

                container.Children.Add(leftMargin);
                container.Children.Add(rightMargin);

                // When stretching, the placeholder follows the content's actual width. Otherwise
                // the content first gets the minimum width, and the binding then replaces that
                // value so the content follows the placeholder's actual width, which is never
                // below DockMinSize.
                if (stretchWidth)
                {
                    var widthBinding = new Binding
                    {
                        Source = content,
                        Mode = BindingMode.OneWay,
                        Path = new PropertyPath(ActualWidthProperty.Name)
                    };
                    container.SetBinding(WidthProperty, widthBinding);
                }
                else
                {
                    var widthBinding = new Binding
                    {
                        Source = container,
                        Mode = BindingMode.OneWay,
                        Path = new PropertyPath(ActualWidthProperty.Name)
                    };
                    content.SetBinding(WidthProperty, widthBinding);
                }

                // In both modes the content's height follows the placeholder's actual height.
                var heightBinding = new Binding
                {
                    Source = container,
                    Mode = BindingMode.OneWay,
                    Path = new PropertyPath(ActualHeightProperty.Name)
                };
                content.SetBinding(HeightProperty, heightBinding);

                // The pane now shows the placeholder, which reserves space while the content
                // itself is drawn by the presenter in this layer.
                pane.DockContent = container;
                pane.IsDockContentVisible = true;

                // rightMargin, the filling part of the placeholder, is handed to the presenter
                // along with the content.
                var adornerContentPresenter = new OverlayAdornerContentPresenter(rightMargin, content)
                {
                    ForwardEvents = true,
                    Stretch = stretchWidth
                };
                // The same value is passed as the Z order when the presenter is added, so grid
                // ZIndex and map order agree and panes sit above Z order 0 adorners.
                Panel.SetZIndex(adornerContentPresenter, DockablePaneZIndex);

                AddOverlayAdornerContentPresenter(pane, adornerContentPresenter);
            }
        }

        public static void MoveDockablePane(DockablePane pane, OverlayAdornerLayer previousLayer, OverlayAdornerLayer newLayer)
        {
            MoveDockablePane(pane, previousLayer, newLayer, true);
        }

        public static void MoveDockablePane(DockablePane pane, OverlayAdornerLayer previousLayer, OverlayAdornerLayer newLayer, bool stretch)
        {
            OverlayAdornerContentPresenter adornerContentPresenter = null;

            // An existing presenter is reused, because the pane's DockContent is already the
            // placeholder; calling AddDockablePane again would wrap the placeholder instead of the
            // real content.
            if (previousLayer != null && previousLayer.m_dockablePanes.TryGetValue(pane, out adornerContentPresenter))
            {
                previousLayer.RemoveOverlayAdornerContentPresenter(pane, adornerContentPresenter);
            }

            if (newLayer != null)
            {
                // A new presenter is built only when the previous layer is null or did not hold
                // the pane; stretch matters only in that case.
                if (adornerContentPresenter == null)
                {
                    newLayer.AddDockablePane(pane, stretch);
                }
                else
                {
                    newLayer.AddOverlayAdornerContentPresenter(pane, adornerContentPresenter);
                }
            }
        }

        public void RemoveDockablePane(DockablePane pane)
        {
            OverlayAdornerContentPresenter adornerContentPresenter;

            // The presenter is removed from both maps and from the adorner grid; panes not
            // registered here are ignored.
            if (m_dockablePanes.TryGetValue(pane, out adornerContentPresenter))
            {
                Remove(adornerContentPresenter);
                m_dockablePanes.Remove(pane);
            }
        }

        public void UpdateClip(bool forceUpdate)
        {
            // Clipping is applied only when the parent window implements IMonitorWindow; otherwise
            // the current clip is left as it is.
            var monitorWindow = m_parentwindow as IMonitorWindow;

            if (monitorWindow != null)
            {
                if (IgnoreClip)
                {
                    // No cliping if option is activated
                    m_adornersGrid.ClearValue(UIElement.ClipProperty);
                }
                else
                {
                    // Update clip to workingarea.
                    var taskbarBounds = monitorWindow.TaskbarBounds;
                    var taskbarPosition = monitorWindow.TaskbarPosition;

                    // Example for Dock.Top: with a 1920x1080 grid and a 40-high taskbar, the clip
                    // rect starts at y 40 and is 1920 wide and 1040 high. Math.Max keeps the
                    // height at 0 if the taskbar is taller than the grid.
                    switch (taskbarPosition)
                    {
                        // Clip the parent window area where the taskbar is located.
                        case Dock.Top:
                            var yHeight = Math.Max(0, m_adornersGrid.ActualHeight - taskbarBounds.Height);
                            m_adornersGrid.Clip = new RectangleGeometry(new Rect(0, taskbarBounds.Height, m_adornersGrid.ActualWidth, yHeight));
                            break;
                        case Dock.Bottom:
                            var bottomHeight = Math.Max(0, m_adornersGrid.ActualHeight - taskbarBounds.Height);
                            m_adornersGrid.Clip = new RectangleGeometry(new Rect(0, 0, m_adornersGrid.ActualWidth, bottomHeight));
                            break;
                        case Dock.Left:
                            // The left case starts at x equal to the taskbar width and keeps the
                            // full grid width; the part past the grid's right edge has no effect
                            // on what is shown.
                            m_adornersGrid.Clip = new RectangleGeometry(new Rect(taskbarBounds.Width, 0, m_adornersGrid.ActualWidth, m_adornersGrid.ActualHeight));
                            break;
                        case Dock.Right:
                            var xWidth = Math.Max(0, m_adornersGrid.ActualWidth - taskbarBounds.Width);
                            m_adornersGrid.Clip = new RectangleGeometry(new Rect(0, 0, xWidth, m_adornersGrid.ActualHeight));
                            break;
                    }
                }
            }

            // force update ?
            if (forceUpdate && m_elementMap.Count > 0)
            {
                UpdateAdorner(null, true);
            }
        }

        private void AddOverlayAdornerContentPresenter(DockablePane pane, OverlayAdornerContentPresenter adornerContentPresenter)
        {
            // A pane that is already registered is ignored, so its presenter is not added twice
            // and its events are not subscribed twice.
            if (!m_dockablePanes.ContainsKey(pane))
            {
                SubscribeDockablePane(pane);
                m_dockablePanes.Add(pane, adornerContentPresenter);
                // The presenter goes through Add(Adorner, int), so it is tracked in both maps and
                // placed by Z order like any adorner.
                Add(adornerContentPresenter, DockablePaneZIndex);
            }
        }

        private void RemoveOverlayAdornerContentPresenter(DockablePane pane, OverlayAdornerContentPresenter adornerContentPresenter)
        {
            // Events are detached first so the layer stops reacting to a pane it no longer hosts.
            UnsubscribeDockablePane(pane);
            Remove(adornerContentPresenter);
            m_dockablePanes.Remove(pane);
        }

        #endregion

        #region Arrange/Measure Overrides

        /// <summary>
        /// Arranges the content of the Layer.
        /// </summary>
        /// <param name="finalSize">The size reserved for this layer by layout.</param>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The sorted entries are copied into an array, lowest Z order first, before the walk.
            var adornerInfos = new DictionaryEntry[m_zOrderMap.Count];
            m_zOrderMap.CopyTo(adornerInfos, 0);
            for (var i = 0; i < adornerInfos.Length; i++)
            {
                var adornerInfosByOrder = (ArrayList)adornerInfos[i].Value;
                var count = 0;
                while (count < adornerInfosByOrder.Count)
                {
                    AdornerInfo adornerInfo = (AdornerInfo)adornerInfosByOrder[count++];
                    var childAdorner = adornerInfo.Adorner;

                    // Only adorners whose arrange is invalid are arranged, each at (0,0) with its
                    // desired size; the layer returns the full size it was given.
                    if (!childAdorner.IsArrangeValid)
                    {
                        childAdorner.Arrange(new Rect(new Point(), childAdorner.DesiredSize));
                    }
                }
            }

            return finalSize;
        }

        /// <summary>
        /// Measures the content of the Layer.
        /// </summary>
        /// <param name="constraint">The constraint size.</param>
        protected override Size MeasureOverride(Size constraint)
        {
            var adornerInfos = new DictionaryEntry[m_zOrderMap.Count];
            m_zOrderMap.CopyTo(adornerInfos, 0);
            for (var i = 0; i < adornerInfos.Length; i++)
            {
                var adornerInfosByOrder = (ArrayList)adornerInfos[i].Value;
                var count = 0;
                while (count < adornerInfosByOrder.Count)
                {
                    AdornerInfo adornerInfo = (AdornerInfo)adornerInfosByOrder[count++];
                    var childAdorner = adornerInfo.Adorner;
                    childAdorner.Measure(constraint);
                }
            }

            // Every adorner is measured against the layer's constraint, while the layer itself
            // asks for no space.
            return new Size(0, 0);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Lists are created on first use with capacity 1; infos are appended without a duplicate
        /// check, so adding the same adorner twice gives two entries.
        /// </summary>
        private void AddAdornerInfo(IDictionary infoMap, AdornerInfo adornerInfo, object key)
        {
            ArrayList adornerInfos;
            if (infoMap[key] == null)
            {
                adornerInfos = new ArrayList(1);
                infoMap[key] = adornerInfos;
            }
            else
            {
                adornerInfos = (ArrayList)infoMap[key];
            }
            adornerInfos.Add(adornerInfo);
        }

        /// <summary>
        /// Removes the first info for the adorner under the key and drops the key once its list is
        /// empty, so both maps hold only keys that still have adorners; returns whether anything
        /// was removed.
        /// </summary>
        private bool RemoveAdornerInfo(IDictionary infoMap, Adorner adorner, object key)
        {
            var adornerInfos = infoMap[key] as ArrayList;

            if (adornerInfos != null)
            {
                var adornerInfo = GetAdornerInfo(adornerInfos, adorner);
                if (adornerInfo != null)
                {
                    adornerInfos.Remove(adornerInfo);
                    if (adornerInfos.Count == 0)
                    {
                        infoMap.Remove(key);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear scan by reference; returns the first info for the adorner, or null when there is
        /// none or the list is null.
        /// </summary>
        private AdornerInfo GetAdornerInfo(ArrayList adornerInfos, Adorner adorner)
        {
            if (adornerInfos != null)
            {
                for (var i = 0; i < adornerInfos.Count; i++)
                {
                    if (((AdornerInfo)adornerInfos[i]).Adorner == adorner)
                    {
                        return (AdornerInfo)adornerInfos[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Throws for null; otherwise records the info under the adorned element, inserts it by Z
        /// order, then runs an unforced update for that element.
        /// </summary>
        internal void Add(Adorner adorner, int zOrder)
        {
            if (adorner == null)
                throw new ArgumentNullException("adorner");

            var adornerInfo = new AdornerInfo(adorner) { ZOrder = zOrder };
            // Panel ZIndex is set to the same value as the map key, so rendering order matches the
            // grid order built below.
            Panel.SetZIndex(adorner, zOrder);
            AddAdornerInfo(m_elementMap, adornerInfo, adorner.AdornedElement);
            AddAdornerToVisualTree(adornerInfo, zOrder);
            UpdateAdorner(adorner.AdornedElement, false);
        }

        /// <summary>
        /// Keeps the adorner grid in m_zOrderMap order. A new adorner goes right after the last one
        /// with the same Z order; if it is the first of its Z order, it goes after the last adorner
        /// of the next lower Z order, or at index 0 when there is none. Example: 0 holds A, B and
        /// 100000 holds P, so the grid is A, B, P. Adding C at 0 inserts at index 2, giving A, B,
        /// C, P. Adding D at 50 finds key 0 before it, takes C and inserts at 3, giving A, B, C, D,
        /// P.
        /// </summary>
        private void AddAdornerToVisualTree(AdornerInfo adornerInfo, int zOrder)
        {
            var adorner = adornerInfo.Adorner;
            AddAdornerInfo(m_zOrderMap, adornerInfo, zOrder);
            var adornerInfos = (ArrayList)m_zOrderMap[zOrder];

            if (adornerInfos.Count > 1)
            {
                // The new info was just appended, so index - 1 is the previous adorner with the
                // same Z order.
                var index = adornerInfos.IndexOf(adornerInfo);
                var prevAdorner = ((AdornerInfo)adornerInfos[index - 1]).Adorner;
                var pos = m_adornersGrid.Children.IndexOf(prevAdorner) + 1;
                m_adornersGrid.Children.Insert(pos, adorner);
            }
            else
            {
                // The key list is sorted, so the entry before zOrder is the next lower Z order
                // already present.
                var keys = m_zOrderMap.GetKeyList();
                var prevKey = keys.IndexOf(zOrder) - 1;
                if (prevKey < 0)
                {
                    m_adornersGrid.Children.Insert(0, adorner);
                }
                else
                {
                    adornerInfos = (ArrayList)m_zOrderMap[keys[prevKey]];
                    var prevAdorner = ((AdornerInfo)adornerInfos[adornerInfos.Count - 1]).Adorner;
                    var pos = m_adornersGrid.Children.IndexOf(prevAdorner) + 1;
                    m_adornersGrid.Children.Insert(pos, adorner);
                }
            }
        }

        /// <summary>
        /// Throws when the element is null or has no adorners. Each Remove takes adornerInfos[0]
        /// out of this same list, which ends the loop; RemoveAdornerInfo has already dropped the
        /// key once the list is empty.
        /// </summary>
        private void Clear(UIElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            var adornerInfos = m_elementMap[element] as ArrayList;
            if (adornerInfos == null)
            {
                throw new InvalidOperationException("AdornedElementNotFound"); //$NON-NLOC
            }
            while (adornerInfos.Count > 0)
            {
                var adornerInfo = adornerInfos[0] as AdornerInfo;
                Remove(adornerInfo.Adorner);
            }
            m_elementMap.Remove(element);
        }

        #endregion

        #region Update Methods

        /// <summary>
        /// Does nothing without a decorator; otherwise it redraws the decorator and force-updates
        /// every adorner whose element is under it.
        /// </summary>
        public void ForceRedraw()
        {
            if (m_parent != null)
            {
                m_parent.InvalidateVisual();
                UpdateAdorner(null, true);
            }
        }

        internal void InvalidateAdorner(AdornerInfo adornerInfo)
        {
            adornerInfo.Adorner.InvalidateMeasure();
            adornerInfo.Adorner.InvalidateVisual();
            // NaN is never close to any size, so if left in place NeedsUpdate reports a change on
            // the next check; UpdateElementAdorners replaces it straight away with the element's
            // current size.
            adornerInfo.RenderSize = new Size(double.NaN, double.NaN);
        }

        /// <summary>
        /// Updates an Adorner.
        /// </summary>
        /// <param name="element">The element to update. Can be null in which case all the adorners will be updated.</param>
        /// <param name="force">True to force the update, false otherwise.</param>
        public void UpdateAdorner(UIElement element, bool force)
        {
            if (m_parent != null)
            {
                // With an element, only that element's adorners are updated, and only if it is
                // under the decorator; null means all tracked elements.
                if (element != null)
                {
                    if (element.IsDescendantOf(m_parent))
                    {
                        UpdateElementAdorners(element, force);
                    }
                }
                else
                {
                    //We create a cache to avoid InvalidOperation : Collection was modified
                    var elems = m_elementMap.Keys;
                    var cache = new UIElement[elems.Count];
                    elems.CopyTo(cache, 0);

                    for (var i = 0; i < cache.Length; i++)
                    {
                        var e = cache[i];
                        // Elements no longer under the decorator are skipped but stay in the map.
                        if (e.IsDescendantOf(m_parent))
                        {
                            UpdateElementAdorners(e, force);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nothing happens when there is no parent window or the element has no adorners.
        /// </summary>
        private void UpdateElementAdorners(UIElement element, bool force)
        {
            var parent = m_parentwindow;
            if (parent != null)
            {
                var adornerInfos = m_elementMap[element] as ArrayList;
                if (adornerInfos != null)
                {
                    for (var i = 0; i < adornerInfos.Count; i++)
                    {
                        var adornerInfo = (AdornerInfo)adornerInfos[i];
                        var newSize = element.RenderSize;
                        // An adorner is refreshed when its element's render size differs from the
                        // recorded one beyond AreClose tolerance, or when forced. Example:
                        // recorded 200x100 and now 200x120 means it is invalidated and 200x120 is
                        // stored, so the next unforced pass sees no change. The layer's own
                        // measure is invalidated too, so MeasureOverride runs again.
                        if (NeedsUpdate(adornerInfo.Adorner, adornerInfo.RenderSize) || force)
                        {
                            InvalidateAdorner(adornerInfo);
                            adornerInfo.RenderSize = newSize;
                            InvalidateMeasure();
                        }
                    }
                }
            }
        }
        #endregion

        #region Transform and Update

        /// <summary>
        /// Check if 2 values are in a small acceptable interval.
        /// </summary>
        /// <param name="value1">A value</param>
        /// <param name="value2">Another value</param>
        /// <returns>True if values are the same</returns>
        /// <remarks>
        /// Don't need to verify direction, it can be made using a * this instead of a * cos or a * sin.
        /// In which case, more precision may be required.
        /// </remarks>
        public static bool AreClose(double value1, double value2)
        {
            //in case they are Infinities
            if (value1 == value2)
            {
                return true;
            }
            // The tolerance grows with the magnitudes, and the +10 keeps a floor near zero.
            // Example: 100 against 100.0000000000001 gives eps about 4.66e-14 and delta about
            // 1e-13, so they are not close; 0 against 1e-15 gives eps about 2.2e-15, so they are
            // close. NaN makes both comparisons false, so NaN is never close.
            double eps = (Math.Abs(value1) + Math.Abs(value2) + 10.0) * 2.220446049250313e-16;

            double delta = value1 - value2;

            return ((-eps < delta) && (eps > delta));
        }

        /// <summary>
        /// Check if 2 sizes are the same.
        /// </summary>
        public static bool AreClose(Size size1, Size size2)
        {
            // Both width and height must be close for the sizes to match.
            return AreClose(size1.Width, size2.Width) && AreClose(size1.Height, size2.Height);
        }

        /// <summary>
        /// Checks if the adorner need to be updated.
        /// </summary>
        virtual internal bool NeedsUpdate(Adorner adorner, Size oldSize)
        {
            // Compares the adorned element's current render size with the size recorded at the
            // last update.
            return !(AreClose(adorner.AdornedElement.RenderSize, oldSize));
        }

        /// <summary>
        /// Re-arranges the pane's presenter; null or unregistered panes are ignored.
        /// </summary>
        private void InvalidateDockablePane(DockablePane pane)
        {
            if (pane != null)
            {
                OverlayAdornerContentPresenter adornerContentPresenter;
                if (m_dockablePanes.TryGetValue(pane, out adornerContentPresenter))
                {
                    adornerContentPresenter.InvalidateArrange();
                }
            }
        }

        /// <summary>
        /// The pane's events keep a reference to this layer until UnsubscribeDockablePane removes
        /// the same four handlers.
        /// </summary>
        private void SubscribeDockablePane(DockablePane pane)
        {
            if (pane != null)
            {
                pane.Hiding += OnDockablePaneHiding;
                pane.Pinned += OnDockablePanePinned;
                pane.Sliding += OnDockablePaneSliding;
                pane.SlidingCompleted += OnDockablePaneSlidingCompleted;
            }
        }

        private void UnsubscribeDockablePane(DockablePane pane)
        {
            if (pane != null)
            {
                pane.Hiding -= OnDockablePaneHiding;
                pane.Pinned -= OnDockablePanePinned;
                pane.Sliding -= OnDockablePaneSliding;
                pane.SlidingCompleted -= OnDockablePaneSlidingCompleted;
            }
        }
        #endregion

        #region Events

        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            // The update is unforced, so only adorners whose element size changed are invalidated;
            // the call is skipped when nothing is tracked.
            if (m_elementMap.Count > 0)
            {
                UpdateAdorner(null, false);
            }
        }

        private void OnDockablePaneHiding(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var pane = sender as DockablePane;

            // Don't autohide a pane with the mouse over.
            OverlayAdornerContentPresenter adornerContentPresenter;
            if (pane != null && m_dockablePanes.TryGetValue(pane, out adornerContentPresenter))
            {
                // Cancel is also set back to false when the mouse is not over the presenter,
                // replacing a value set by an earlier handler.
                e.Cancel = adornerContentPresenter.IsMouseOver;
            }
        }

        /// <summary>
        /// Re-arranges the presenter of the pane that raised the event.
        /// </summary>
        private void OnDockablePanePinned(object sender, EventArgs e)
        {
            var pane = sender as DockablePane;
            InvalidateDockablePane(pane);
        }

        private void OnDockablePaneSliding(object sender, EventArgs e)
        {
            var pane = sender as DockablePane;
            InvalidateDockablePane(pane);
        }

        /// <summary>
        /// Subscribed and unsubscribed with the other pane events, but takes no action.
        /// </summary>
        private void OnDockablePaneSlidingCompleted(object sender, EventArgs e)
        {

        }
        #endregion
    }
}
