using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Windows.Data.Actions;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A drop-down action picker: a toggle button naming the selected action opens an <see cref="ActionBrowser"/> in a
    /// popup; choosing an action closes the popup and raises <see cref="SelectionChanged"/>.
    /// </summary>
    public class ComboActionBrowser : UserControl, IDisposable
    {
        private readonly ToggleButton m_toggle;
        private readonly Popup m_popup;

        public ComboActionBrowser()
        {
            Browser = new ActionBrowser();
            m_toggle = new ToggleButton { HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left };
            m_popup = new Popup
            {
                Child = Browser,
                StaysOpen = false,
                PlacementTarget = m_toggle,
                Placement = PlacementMode.Bottom,
            };
            m_popup.SetBinding(Popup.IsOpenProperty, new Binding(nameof(ToggleButton.IsChecked)) { Source = m_toggle, Mode = BindingMode.TwoWay });
            m_popup.SetBinding(Popup.MinWidthProperty, new Binding(nameof(ActualWidth)) { Source = m_toggle });

            var panel = new Grid();
            panel.Children.Add(m_toggle);
            panel.Children.Add(m_popup);
            Content = panel;

            Browser.SelectionChanged += OnBrowserSelectionChanged;
        }

        /// <summary>
        /// Raised when an action is chosen in the browser (null when the selection is cleared).
        /// </summary>
        public event EventHandler<ActionTypeItem> SelectionChanged;

        /// <summary>
        /// The action browser shown in the drop-down.
        /// </summary>
        public ActionBrowser Browser { get; }

        public void Initialize(IWorkspace workspace, ActionUsage actionUsage)
        {
            Browser.Initialize(workspace, actionUsage);
        }

        public void Dispose()
        {
            Browser.SelectionChanged -= OnBrowserSelectionChanged;
            Browser.Dispose();
        }

        private void OnBrowserSelectionChanged(object sender, ActionTypeItem item)
        {
            m_toggle.Content = item?.Name;
            m_popup.IsOpen = false;
            SelectionChanged?.Invoke(this, item);
        }
    }
}
