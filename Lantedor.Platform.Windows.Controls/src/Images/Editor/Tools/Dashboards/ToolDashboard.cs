/*
 * Abstract base for the editor's tool dashboards, with empty virtual Activate and Deactivate hooks
 * that each dashboard may override.
 */
namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools.Dashboards
{
    using System.Windows.Controls;

    /// <summary>
    /// Base class for dashboards
    /// </summary>
    /// <seealso cref="System.Windows.Controls.UserControl" />
    public abstract class ToolDashboard : UserControl
    {
        #region Methods

        /// <summary>
        /// Does nothing by default; CroppingDashboard overrides it to subscribe to events.
        /// </summary>
        internal virtual void Activate(ITool tool)
        {
        }

        /// <summary>
        /// Does nothing by default; overrides undo what Activate set up.
        /// </summary>
        internal virtual void Deactivate()
        {
        }

        #endregion Methods
    }
}
