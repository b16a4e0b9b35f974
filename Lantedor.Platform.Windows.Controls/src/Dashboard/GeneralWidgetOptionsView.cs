using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;

namespace Lantedor.Platform.Windows.Controls.Dashboard
{
    /// <summary>
    /// The options every widget shares, shown under the widget's own options in the settings panel. It knows the
    /// selected widget and the dashboard-wide refresh a widget falls back to; it is hidden while no widget is set.
    /// </summary>
    public class GeneralWidgetOptionsView : UserControl, IWidgetOptionsView
    {
        public static readonly DependencyProperty WidgetDataProperty =
            DependencyProperty.Register(nameof(WidgetData), typeof(IWidget), typeof(GeneralWidgetOptionsView), new PropertyMetadata(null, OnWidgetDataChanged));

        public static readonly DependencyProperty GlobalRefreshAutomaticallyProperty =
            DependencyProperty.Register(nameof(GlobalRefreshAutomatically), typeof(bool), typeof(GeneralWidgetOptionsView));

        public static readonly DependencyProperty GlobalRefreshIntervalInSecProperty =
            DependencyProperty.Register(nameof(GlobalRefreshIntervalInSec), typeof(int), typeof(GeneralWidgetOptionsView));

        public GeneralWidgetOptionsView()
        {
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The selected widget (null when none or several are selected).
        /// </summary>
        public IWidget WidgetData
        {
            get => (IWidget)GetValue(WidgetDataProperty);
            set => SetValue(WidgetDataProperty, value);
        }

        /// <summary>
        /// Whether the dashboard refreshes its widgets on its own.
        /// </summary>
        public bool GlobalRefreshAutomatically
        {
            get => (bool)GetValue(GlobalRefreshAutomaticallyProperty);
            private set => SetValue(GlobalRefreshAutomaticallyProperty, value);
        }

        /// <summary>
        /// The dashboard's refresh interval, in seconds.
        /// </summary>
        public int GlobalRefreshIntervalInSec
        {
            get => (int)GetValue(GlobalRefreshIntervalInSecProperty);
            private set => SetValue(GlobalRefreshIntervalInSecProperty, value);
        }

        /// <summary>
        /// Takes the dashboard-wide refresh settings.
        /// </summary>
        public void UpdateGlobalDashboardRefresh(bool refreshAutomatically, int refreshIntervalInSec)
        {
            GlobalRefreshAutomatically = refreshAutomatically;
            GlobalRefreshIntervalInSec = refreshIntervalInSec;
        }

        private static void OnWidgetDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GeneralWidgetOptionsView)d).Visibility = e.NewValue == null ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
