// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportReasonDlg (the dialog asking why a report is generated, when the system requires a reason).
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Synergis.Reporting
{
    public class ReportReasonDlg : Window
    {
        private readonly TextBox m_reason = new TextBox { AcceptsReturn = true, MinLines = 3, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(8) };
        private readonly Button m_ok = new Button { Content = "OK", IsDefault = true, MinWidth = 75, Margin = new Thickness(4), IsEnabled = false };

        public ReportReasonDlg()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75, Margin = new Thickness(4) };
            m_reason.TextChanged += (s, e) => m_ok.IsEnabled = !string.IsNullOrWhiteSpace(m_reason.Text);
            m_ok.Click += (s, e) => DialogResult = true;
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(m_ok);
            buttons.Children.Add(cancel);
            var content = new StackPanel { MinWidth = 320 };
            content.Children.Add(m_reason);
            content.Children.Add(buttons);
            Content = content;
        }

        /// <summary>The reason entered (trimmed).</summary>
        public string Reason => m_reason.Text?.Trim() ?? string.Empty;

        public void Initialize(IWorkspace workspace)
        {
            Guard.ArgumentNotNull(workspace, nameof(workspace));
        }
    }
}
