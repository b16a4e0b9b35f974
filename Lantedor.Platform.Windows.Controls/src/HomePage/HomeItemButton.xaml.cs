/*
 * Home page item button whose add-to-favorites and remove-from-favorites menu items get the
 * workspace and the button's data context, and which marks preview double clicks handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Lantedor.Platform.Windows.Controls.Themes;
using Lantedor.Workspace;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
  public partial class HomeItemButton : HomeItemButtonBase
  {
    #region Constructors

    /// <summary>
    /// Runs once per type, so themes are set up before the first button is built.
    /// </summary>
    static HomeItemButton()
    {
      PlatformWindowsControlThemes.Initialize();
    }

    public HomeItemButton()
    {
      InitializeComponent();
    }
    #endregion
    public override void Initialize(IWorkspace workspace)
    {
      base.Initialize(workspace);

      m_addTaskToFavoritesMenuItem.Initialize(Workspace);
      // Takes the DataContext current at this call, so Initialize should run after it is set.
      m_addTaskToFavoritesMenuItem.Parameter = DataContext;

      m_removeTaskFromFavoritesMenuItem.Initialize(Workspace);
      m_removeTaskFromFavoritesMenuItem.Parameter = DataContext;
    }

    private void OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // Handling the tunneling preview stops the double click from reaching normal handlers.
      e.Handled = true;
    }
  }
}
