using System.Windows;
using System.Windows.Controls;
using Lantedor.Synergis.Reporting.AutoVu.Exporting;

namespace Lantedor.Synergis.Reporting.AutoVu.Dialogs
{
    /// <summary>
    /// A modal popup telling the user how an export of a licence-plate report failed; its button closes it.
    /// </summary>
    public class ReportMessagePopup : Lantedor.Platform.Windows.Controls.ModalPopup
    {
        /// <summary>A popup for that export error.</summary>
        public ReportMessagePopup(LprExportError error)
        {
            Error = error;

            var message = new TextBlock { Text = error.ToString(), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) };
            var button = new Button { Content = "OK", MinWidth = 80, HorizontalAlignment = HorizontalAlignment.Right, IsDefault = true };
            button.Click += (sender, args) => Close();

            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(message);
            panel.Children.Add(button);
            Content = panel;
        }

        /// <summary>The error shown.</summary>
        public LprExportError Error { get; }
    }
}
