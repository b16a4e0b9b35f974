/*
 * Builds a "Taskbar" menu whose five child items edit the workspace's "Visuals" options: one
 * toggles the TaskbarAutoHide flag, and four write a Dock value to TaskbarDockPosition. Initialize
 * must run before any item is clicked, because every handler reads Workspace, which only
 * Initialize sets. The static constructor derives an implicit style for this type from a shared
 * application style when that resource exists. Dispose detaches the click handlers that the
 * constructor wires.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Workspace;
using Lantedor.Workspace.Options;
using Lantedor.Synergis.Common.Interfaces.Export;
using IEpsilonWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls.Taskbar
{
    public sealed class TaskbarMenu : MenuItem, IWorkspaceExtension, IDisposable
    {
        public IEpsilonWorkspace Workspace { get; private set; }

        /// <summary>
        /// Runs once for the type. It registers a Style keyed by the TaskbarMenu type and based on
        /// "PianoGlassMenuItem", so every TaskbarMenu picks it up as its implicit style. Any
        /// exception, such as Application.Current being null or the key already being present, is
        /// swallowed, and the default MenuItem look remains.
        /// </summary>
        static TaskbarMenu()
        {
            try
            {
                if (Application.Current.Resources["PianoGlassMenuItem"] is Style style)
                {
                    var taskbarMenuStyle = new Style(typeof(TaskbarMenu), style);
                    Application.Current.Resources.Add(typeof(TaskbarMenu), taskbarMenuStyle);
                }
            }
            catch
            {
                //Global styles not loaded by default when running mapping designer.
            }
        }

        private readonly MenuItem m_itemAutoHide = new MenuItem();
        private readonly MenuItem m_itemLeft = new MenuItem();
        private readonly MenuItem m_itemBottom = new MenuItem();
        private readonly MenuItem m_itemRight = new MenuItem();
        private readonly MenuItem m_itemTop = new MenuItem();

        public TaskbarMenu()
        {
            Header = "Taskbar";

            m_itemAutoHide.Click += OnItemAutoHideClick;
            m_itemAutoHide.Header = "Auto-hide";
            Items.Add(m_itemAutoHide);

            m_itemLeft.Click += OnItemLeftClick;
            m_itemLeft.Header = "Dock left";
            Items.Add(m_itemLeft);

            m_itemBottom.Click += OnItemBottomClick;
            m_itemBottom.Header = "Dock bottom";
            Items.Add(m_itemBottom);

            m_itemRight.Click += OnItemRightClick;
            m_itemRight.Header = "Dock right";
            Items.Add(m_itemRight);

            m_itemTop.Click += OnItemTopClick;
            m_itemTop.Header = "Dock top";
            Items.Add(m_itemTop);
        }

        #region IWorkspaceExtension Members

        public void Initialize(IWorkspace workspace)
        {
            // The "as" cast leaves Workspace null when the given workspace does not implement
            // IEpsilonWorkspace. The handlers cast it back to IWorkspace to reach Options.
            Workspace = workspace as IEpsilonWorkspace;
        }

        #endregion

        private void UpdateTaskbarPosition(Dock dockPosition)
        {
            // The "Visuals" category is looked up on every call rather than cached. If it is
            // missing, the click does nothing.
            var options2 = ((IWorkspace)Workspace).Options["Visuals"];

            if (options2 != null)
                ((IDependencyPropertyContainer)options2)["TaskbarDockPosition"] = dockPosition;
        }

        private void OnItemAutoHideClick(object sender, RoutedEventArgs e)
        {
            var options2 = ((IWorkspace)Workspace).Options["Visuals"];

            // Reads the stored flag and writes its negation, so each click flips it (true becomes
            // false and back again). The cast requires that the stored value be a bool.
            if (options2 != null)
                ((IDependencyPropertyContainer)options2)["TaskbarAutoHide"] = !(bool)((IDependencyPropertyContainer)options2)["TaskbarAutoHide"];
        }

        private void OnItemLeftClick(object sender, RoutedEventArgs e)
        {
            UpdateTaskbarPosition(Dock.Left);
        }

        private void OnItemBottomClick(object sender, RoutedEventArgs e)
        {
            UpdateTaskbarPosition(Dock.Bottom);
        }

        private void OnItemRightClick(object sender, RoutedEventArgs e)
        {
            UpdateTaskbarPosition(Dock.Right);
        }

        private void OnItemTopClick(object sender, RoutedEventArgs e)
        {
            UpdateTaskbarPosition(Dock.Top);
        }

        /// <summary>
        /// Only the click subscriptions are removed. The items stay in Items and keep their
        /// headers.
        /// </summary>
        public void Dispose()
        {
            m_itemAutoHide.Click -= OnItemAutoHideClick;
            m_itemLeft.Click -= OnItemLeftClick;
            m_itemBottom.Click -= OnItemBottomClick;
            m_itemRight.Click -= OnItemRightClick;
            m_itemTop.Click -= OnItemTopClick;
        }
    }
}
