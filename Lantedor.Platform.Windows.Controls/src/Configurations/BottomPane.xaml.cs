using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Configurations;

using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Synergis.Common.Interfaces.Pages;

/// <summary>
/// Implement the bottom pane (common tasks and apply/undo) for the configuration page.
/// </summary>
public sealed partial class BottomPane : UserControl, IDisposable
{
    #region Data members
    #region Dependency Properties
    /// <summary>
    /// Dependency property for the ShowCommonTasks property.
    /// </summary>
    public static readonly DependencyProperty ShowCommonTasksProperty = DependencyProperty.Register(
        "ShowCommonTasks", typeof(bool), typeof(BottomPane),
        new PropertyMetadata(true));
    #endregion
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets if the common tasks are shown (true) or hidden (false)
    /// </summary>
    public bool ShowCommonTasks
    {
        get => (bool)GetValue(ShowCommonTasksProperty);
        set => SetValue(ShowCommonTasksProperty, value);
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="BottomPane"/> class.
    /// </summary>
    public BottomPane()
    {
        this.InitializeComponent();
    }
    #endregion

    #region Interface IDisposable
    /// <summary>
    /// Free resources.
    /// </summary>
    public void Dispose()
    {
        // The null check and reset make a second Dispose call do nothing. Only the common tasks
        // are released here.
        if (m_commonTasks != null)
        {
            m_commonTasks.Dispose();
            m_commonTasks = null;
        }
    }
    #endregion

    #region Initialization
    /// <summary>
    /// Initialize the common tasks and the apply/undo buttons.
    /// </summary>
    /// <param name="workspace">The workspace.</param>
    /// <param name="page">The page.</param>
    public void Initialize(IWorkspace workspace, IConfigurationPage page)
    {
        // Must be called once before the pane is shown, since the buttons are bound to the
        // workspace commands only here. After Dispose this line throws, because m_commonTasks is
        // cleared.
        m_commonTasks.Initialize(workspace, page);

        // The casts throw InvalidCastException unless the workspace also implements the
        // Lantedor.Workspace interface. Undo maps to Rollback and Apply to Commit.
        m_buttonUndo.Initialize((Lantedor.Workspace.IWorkspace)workspace, WorkspaceCommands.Rollback);
        m_buttonApply.Initialize((Lantedor.Workspace.IWorkspace)workspace, WorkspaceCommands.Commit);
    }

    /// <summary>
    /// Call this when the page's state changes so the task list is rebuilt. It throws after
    /// Dispose.
    /// </summary>
    public void UpdateCommonTasks()
    {
        m_commonTasks.UpdateActions();
    }

    #endregion
}
