namespace Lantedor.Synergis.Windows.Data
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

    /// <summary>
    /// Base class for value converter.
    /// Derived classes can be injected with a workspace at runtime.
    /// </summary>
    public abstract class WorkspaceConverter : IValueConverter
    {
        /// <summary>
        /// Gets or sets the proxy.
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets or sets the workspace.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Initializes the converter with the given workspace.
        /// </summary>
        /// <param name="workspace">The workspace of the current task.</param>
        public virtual void Initialize(IWorkspace workspace)
        {
            // A null workspace throws and leaves the earlier Workspace and Proxy unchanged.
            if (workspace != null)
            {
                Workspace = workspace;
            }
            else
            {
                throw new ArgumentNullException();
            }

            // The proxy is taken from the workspace, so Proxy follows whichever workspace was last
            // supplied.
            Proxy = workspace?.Proxy;
        }

        /// <summary>
        /// ValueConverter implementation that user can override.
        /// </summary>
        /// <param name="value">The original value</param>
        /// <param name="targetType">The value to convert "to"</param>
        /// <param name="parameter">The parameter</param>
        /// <param name="culture">The culture</param>
        /// <returns>Converted value</returns>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The base returns null; derived converters supply the real conversion.
            return null;
        }

        /// <summary>
        /// ConvertBack implementation that user can override.
        /// </summary>
        /// <param name="value">The original value</param>
        /// <param name="targetType">The value to convert "to"</param>
        /// <param name="parameter">The parameter</param>
        /// <param name="culture">The culture</param>
        /// <returns>ConvertBack converted value</returns>
        public virtual object ConvertBack(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
                // The base gives null, so two-way bindings on an unoverridden converter write null
                // back.
                return null;
        }
    }
}
