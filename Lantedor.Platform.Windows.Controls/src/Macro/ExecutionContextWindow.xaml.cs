namespace Lantedor.Platform.Windows.Controls.Macro;

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common;
using Lantedor.Serialization;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Macro;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls.CustomWindow;

/// <summary>
/// This customwindow contains a list of macro parameters that can be edited by the user.
/// </summary>
public partial class ExecutionContextWindow : CustomWindow
{
    private readonly IWorkspace m_workspace;
    private readonly MacroExecutionContextXml m_executionContext;

    #region Public Properties

    /// <summary>
    /// Gets the execution context
    /// </summary>
    public MacroExecutionContextXml ExecutionContext => m_executionContext;

    /// <summary>
    /// Gets or sets if the window can be closed.
    /// </summary>
    public bool CanCloseWindow
    {
        get => m_btnOk.IsEnabled;
        set => m_btnOk.IsEnabled = value;
    }

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="ExecutionContextWindow"/> class.
    /// </summary>
    /// <param name="workspace">The workspace.</param>
    /// <param name="executionContext">The execution context to edit.</param>
    public ExecutionContextWindow(IWorkspace workspace, MacroExecutionContextXml executionContext)
    {
        InitializeComponent();

        m_workspace = workspace;
        // The dialog edits a clone, so a cancelled dialog leaves the caller's context untouched.
        m_executionContext = executionContext.Clone();

        // The OK button is enabled only once a parameter actually changes, so OK means there is
        // something to return.
        m_executionParameterPanel.Modified += OnExecutionParameterModified;
        Loaded += OnLoaded;
    }

    #region Methods: Overrides

    protected override void OnClosing(CancelEventArgs e)
    {
        // Unhooked before closing so no late parameter change can re-enable OK while the window is
        // going away.
        m_executionParameterPanel.Modified -= OnExecutionParameterModified;
        m_btnOk.IsEnabled = false;
        base.OnClosing(e);
    }

    #endregion Methods: Overrides

    #region Methods: Event handlers

    /// <summary>
    /// The panel throws unless InitializeControl runs before ExecutionContext is set, because
    /// setting the context builds the parameter list.
    /// </summary>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        m_executionParameterPanel.InitializeControl(m_workspace);
        m_executionParameterPanel.ExecutionContext = m_executionContext;
    }

    /// <summary>
    /// Called when the user clicks the ok button
    /// </summary>
    private void OnButtonOKClick(object sender, RoutedEventArgs e)
    {
        m_btnOk.IsEnabled = false;
        DialogResult = true;
        Close();
    }

    /// <summary>
    /// Called when a parameter has changed
    /// </summary>
    private void OnExecutionParameterModified(object sender, EventArgs e)
    {
        // Only the first change matters; later changes leave the button as it is.
        if (!m_btnOk.IsEnabled)
        {
            m_btnOk.IsEnabled = true;
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Shows the macro context editor dialog.
    /// </summary>
    /// <param name="workspace">The workspace.</param>
    /// <param name="macroEntity">The macro entity.</param>
    /// <param name="currentExecutionContextValues">The current execution context values.</param>
    static public string? ShowMacroContextEditor(IWorkspace workspace, Guid macroEntity, string? currentExecutionContextValues)
    {
            // A null or empty stored value leaves the current context null, so the macro defaults
            // are shown unchanged.
            MacroExecutionContextXml? currentExecutionContext = null;
            if (!string.IsNullOrEmpty(currentExecutionContextValues))
            {
                currentExecutionContext = MacroExecutionContextXml.Deserialize(currentExecutionContextValues);
            }

            var macro = workspace?.Proxy?.EntityManager.GetEntity<IBOMacro>(macroEntity);
            // Returns null when the workspace, proxy or macro is missing or the macro has no XML,
            // so no dialog is shown.
            if (String.IsNullOrEmpty(macro?.XmlInfo))
            {
                return null;
            }

            var executionContext = XmlMacro.Deserialize(macro.XmlInfo);
            if (executionContext == null)
            {
                return null;
            }

            // The macro's own context is cloned before the stored values are loaded into it, so
            // the macro's defaults are not overwritten.
            var defaultContext = executionContext.ExecutionContext.Clone();
            defaultContext.LoadValueFrom(currentExecutionContext);

            using (var wnd = new ExecutionContextWindow(workspace!, defaultContext))
            {
                wnd.Owner = System.Windows.Application.Current.MainWindow;
                var result = wnd.ShowDialog();
                // A null or false dialog result, such as closing the window, counts as cancel.
                if (result != true)
                {
                    return null;
                }

                var modifiedExecutionContext = wnd.ExecutionContext.Serialize();
                // Returns text only when the serialized result differs from the stored text, so a
                // null stored value always yields a result after OK.
                if (!modifiedExecutionContext.Equals(currentExecutionContextValues))
                {
                    return modifiedExecutionContext;
                }
            }
            return null;
    }

    #endregion
}
