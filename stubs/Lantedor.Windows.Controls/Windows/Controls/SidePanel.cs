// Stand-in for Lantedor.Windows.Controls.SidePanel (host platform's panel with a collapsible side content, assembly Lantedor.Windows.Controls).
using System;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public class SidePanel : ContentControl
    {
        private bool m_isSideVisible;

        public event EventHandler SideToggling;

        public event EventHandler SideToggled;

        public FrameworkElement SideContent { get; set; }

        public double SideMinSize { get; set; }

        public Position Position { get; set; }

        public bool IsSideVisible
        {
            get => m_isSideVisible;
            set
            {
                if (m_isSideVisible == value)
                    return;

                SideToggling?.Invoke(this, EventArgs.Empty);
                m_isSideVisible = value;
                SideToggled?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
