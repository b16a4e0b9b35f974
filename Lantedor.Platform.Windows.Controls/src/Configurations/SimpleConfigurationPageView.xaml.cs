namespace Lantedor.Platform.Windows.Controls.Configurations
{
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using Lantedor.Epsilon.Common.Interfaces.Workspace;
  using Lantedor.Synergis.Common.Interfaces.Pages;

  /// <summary>
  /// The configuration page's view in the compact edition: the selected entity's pages (right pane) with the apply and
  /// undo bar, and no entity tree.
  /// </summary>
  public partial class SimpleConfigurationPageView : UserControl, IDisposable
  {
    public static readonly DependencyProperty ShowTopPaneProperty =
        DependencyProperty.Register(nameof(ShowTopPane), typeof(bool), typeof(SimpleConfigurationPageView),
                                    new PropertyMetadata(true, OnShowTopPaneChanged));

    public SimpleConfigurationPageView()
    {
      InitializeComponent();
    }

    public IConfigurationPage Page { get; private set; }

    public IWorkspace Workspace { get; private set; }

    /// <summary>
    /// Whether the top pane (the entity's name and icon) is shown.
    /// </summary>
    public bool ShowTopPane
    {
      get { return (bool)GetValue(ShowTopPaneProperty); }
      set { SetValue(ShowTopPaneProperty, value); }
    }

    public void Initialize(IWorkspace workspace, IConfigurationPage page)
    {
      Workspace = workspace;
      Page = page;
      m_topPane.Initialize(workspace, page);
      m_bottomPane.Initialize(workspace, page);
      m_rightPane.Initialize(workspace, page);
    }

    public void Dispose()
    {
      Dispose(true);
    }

    /// <summary>
    /// Only the disposing path does work; calling with false does nothing.
    /// </summary>
    public void Dispose(bool disposing)
    {
      if (disposing)
      {
        Page = null;
        m_topPane.Dispose();
        m_bottomPane.Dispose();
        m_rightPane.Dispose();
      }
    }

    private static void OnShowTopPaneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var view = (SimpleConfigurationPageView)d;
      view.m_topPane.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
    }
  }
}
