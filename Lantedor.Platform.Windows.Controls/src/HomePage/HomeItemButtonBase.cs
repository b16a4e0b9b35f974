using System.Windows;
using System.Windows.Controls;
using Lantedor.Platform.Interfaces.Home;
using Lantedor.Workspace;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
    /// <summary>
    /// Base of the buttons of the home page (a task, a tool, a saved task or folder): it keeps the
    /// workspace the button was initialized with, for the commands of the button and of its context menu.
    /// The look comes from the default style of each derived button.
    /// </summary>
    public class HomeItemButtonBase : Button
    {
        /// <summary>
        /// Gets the workspace given to <see cref="Initialize"/>; null until then.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gets or sets the kind of the home item the button shows (a task, a folder, …); the
        /// derived button sets it from its data context.
        /// </summary>
        public HomeItemType HomeItemType { get; set; }

        /// <summary>
        /// Binds the button to the workspace. Derived buttons call the base first, then initialize
        /// their menu items with <see cref="Workspace"/>.
        /// </summary>
        public virtual void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
        }

        /// <summary>
        /// Handles the opening of the button's context menu (wired in the derived buttons' XAML).
        /// The base changes nothing; a derived button overrides it to adapt its menu.
        /// </summary>
        protected virtual void OnContextMenuOpened(object sender, RoutedEventArgs e)
        {
        }
    }
}
