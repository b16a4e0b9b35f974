using System.Windows.Controls;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Diagnostics
{
    /// <summary>
    /// The view of an entity diagnostic: it lists the diagnostic's log entries as they are added.
    /// </summary>
    public class EntityDiagnosticCtl : UserControl
    {
        public EntityDiagnosticCtl(EntityDiagnostic diagnostic)
        {
            Diagnostic = diagnostic;
            DataContext = diagnostic;
            var list = new ListBox();
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(EntityDiagnostic.Logs)));
            Content = list;
        }

        /// <summary>
        /// The diagnostic this view shows.
        /// </summary>
        public EntityDiagnostic Diagnostic { get; }
    }
}
