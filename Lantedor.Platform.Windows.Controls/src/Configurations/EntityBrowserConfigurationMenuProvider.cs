namespace Lantedor.Platform.Windows.Controls.Configurations
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Windows;

  /// <summary>
  /// Adds items to a context menu of the entity browser.
  /// </summary>
  public class EntityBrowserConfigurationMenuProvider : EntityBrowserDefaultMenuProvider
  {
    #region Fields

    private readonly ConfigurationPage m_configurationPage;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="EntityBrowserConfigurationMenuProvider"/> class.
    /// </summary>
    /// <param name="configurationPage"></param>
    public EntityBrowserConfigurationMenuProvider(ConfigurationPage configurationPage)
    {
      m_configurationPage = configurationPage;
    }

    #endregion

    #region EntityBrowserMenuProvider Membres

    /// <summary>
    /// Adds the specified items to the Context menu.
    /// </summary>
    /// <param name="items"></param>
    /// <param name="selectedEntities"></param>
    /// <param name="target"></param>
    /// <param name="supportSorting"></param>
    /// <param name="addCustom"></param>
    public override void AddMenuItems(IList items, IList<Guid> selectedEntities, UIElement target, bool supportSorting, bool addCustom)
    {
      // The page's own entries go into the list before the base provider adds the default ones, so
      // they come first; with no page only the defaults are added.
      if (m_configurationPage != null)
      { // To add the Configuration owner the context menu of EB
        m_configurationPage.BuildConfigurationPageContextMenu(items, selectedEntities);
      }

      // The addCustom argument is ignored and true is always passed, so custom items are added
      // whatever the caller asked for.
      base.AddMenuItems(items, selectedEntities, target, supportSorting, true);
    }

    #endregion
  }
}
