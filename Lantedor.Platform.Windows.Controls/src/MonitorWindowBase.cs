using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Base of the windows that show a workspace monitor. It keeps the popups pinned on it (one per unique id), tells
    /// its DPI scale and whether its home page is shown.
    /// </summary>
    public class MonitorWindowBase : WorkspaceWindow
    {
        public static readonly DependencyProperty IsHomePageVisibleProperty =
            DependencyProperty.Register(nameof(IsHomePageVisible), typeof(bool), typeof(MonitorWindowBase), new PropertyMetadata(false));

        private readonly List<PinnablePopup> m_pinnedPopups = new List<PinnablePopup>();

        /// <summary>
        /// Whether the monitor's home page is shown over its pages.
        /// </summary>
        public bool IsHomePageVisible
        {
            get => (bool)GetValue(IsHomePageVisibleProperty);
            set => SetValue(IsHomePageVisibleProperty, value);
        }

        /// <summary>
        /// Device pixels per WPF unit horizontally (1 before the window is shown).
        /// </summary>
        public double DpiRatioX => PresentationSource.FromVisual(this)?.CompositionTarget?.TransformToDevice.M11 ?? 1.0;

        /// <summary>
        /// Device pixels per WPF unit vertically (1 before the window is shown).
        /// </summary>
        public double DpiRatioY => PresentationSource.FromVisual(this)?.CompositionTarget?.TransformToDevice.M22 ?? 1.0;

        /// <summary>
        /// The popups pinned on this window.
        /// </summary>
        public IReadOnlyList<PinnablePopup> PinnedPopups => m_pinnedPopups;

        /// <summary>
        /// The popup pinned on this window with this id, or null.
        /// </summary>
        public PinnablePopup GetPinnablePopup(Guid uniqueId)
        {
            return m_pinnedPopups.FirstOrDefault(popup => popup.UniqueId == uniqueId);
        }

        /// <summary>
        /// Records a popup as pinned on this window; a popup already recorded is kept once.
        /// </summary>
        public void AddPinnedPopup(PinnablePopup popup)
        {
            if (popup != null && !m_pinnedPopups.Contains(popup))
            {
                m_pinnedPopups.Add(popup);
            }
        }

        /// <summary>
        /// Shows a popup pinned on this window (recording it when it is not yet) and gives it the focus.
        /// </summary>
        public void ShowPinnedPopup(PinnablePopup popup)
        {
            if (popup == null)
            {
                return;
            }

            AddPinnedPopup(popup);
            popup.Visibility = Visibility.Visible;
            popup.Focus();
        }

        /// <summary>
        /// Forgets a popup pinned on this window.
        /// </summary>
        public void RemovePinnedPopup(PinnablePopup popup)
        {
            m_pinnedPopups.Remove(popup);
        }

        /// <summary>
        /// Hides the home page so the monitor's pages show.
        /// </summary>
        public void HideHomePage()
        {
            IsHomePageVisible = false;
        }
    }
}
