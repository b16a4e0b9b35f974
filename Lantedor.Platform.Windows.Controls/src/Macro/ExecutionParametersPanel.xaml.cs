namespace Lantedor.Platform.Windows.Controls.Macro;

using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Macro;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

/// <summary>
/// Interaction logic for ExecutionParametersPanel.xaml
/// </summary>
public partial class ExecutionParametersPanel : UserControl
{
    private MacroExecutionContextXml? m_oExecutionContext;
    public MacroExecutionContextXml? ExecutionContext
    {
        get => m_oExecutionContext;
        set
        {
            m_oExecutionContext = value;

            UpdateExecutionParameters();
        }
    }
    public ObservableCollection<MacroExecutionParameter> ParametersList { get; private set; }
    private IWorkspace Workspace { get; set; }

    /// <summary>
    /// Event raised when an execution parameter has changed
    /// </summary>
    public event EventHandler? Modified;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExecutionParametersPanel"/> class.
    /// </summary>
    public ExecutionParametersPanel()
    {
        ParametersList = new ObservableCollection<MacroExecutionParameter>();
        InitializeComponent();
    }

    #region Execution Parameters

    /// <summary>
    /// Method when an execution has been changed
    /// </summary>
    private void OnExecutionParameterValueChanged(object sender, EventArgs e)
    {
        // A value change is ignored until a context has been assigned.
        if (ExecutionContext != null)
        {
            if (sender is MacroExecutionParameter parameter)
            {
                // Compares by value, since Value boxes a new object on every read; an unchanged
                // value neither touches the context nor raises Modified.
                if (!Equals(parameter.ProxyParameter.Value, parameter.Value))
                {
                    // The proxy XML parameter is updated first and then pushed into the context,
                    // which is the object the window serializes.
                    parameter.ProxyParameter.Value = parameter.Value;
                    ExecutionContext.UpdateParameter(parameter.ProxyParameter);
                    OnModified();
                }
            }
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// This method needs to be called before any use of the control
    /// </summary>
    public void InitializeControl(IWorkspace workspace)
    {
        Workspace = workspace;
    }

    /// <summary>
    /// Updates the execution context parameters list.
    /// </summary>
    public void UpdateExecutionParameters()
    {
        if (ExecutionContext != null)
        {
            UpdateLayout(ExecutionContext.ExecutionParameters);
        }
        else
        {
            UpdateLayout();
        }
    }

    private void UpdateLayout()
    {
        UpdateLayout(new List<MacroExecutionParameterXml>());
    }

    /// <summary>
    /// Parameters are matched to the displayed list by name, so existing editors are reused instead
    /// of rebuilt.
    /// </summary>
    private void UpdateLayout(IEnumerable<MacroExecutionParameterXml> parametersList)
    {
        // Checked before any list work, so calling this too early fails without a partial update.
        if (Workspace == null)
        {
            throw new InvalidOperationException("Must call InitializeControl first");
        }

        // add new or update existing parameters.
        foreach (var parameter in parametersList)
        {
            var existingParameter = ParametersList.FirstOrDefault(p => p.Name == parameter.PropertyName);
            if (existingParameter == null)
            {
                // The editor type comes from the XML parameter type and is fixed when first built;
                // a later type change under the same name keeps the old editor.
                existingParameter = MacroExecutionParameter.Build(parameter.Type);
                existingParameter.Name = parameter.PropertyName;
                existingParameter.Value = parameter.Value;
                existingParameter.ProxyParameter = parameter;
                existingParameter.Workspace = Workspace;

                // Hooked only for new editors, so each editor is subscribed once however often the
                // layout is refreshed.
                existingParameter.ValueModified += OnExecutionParameterValueChanged;

                ParametersList.Add(existingParameter);
            }
            else
            {
                // An existing editor takes the new ProxyParameter and then the new value.
                existingParameter.ProxyParameter = parameter;
                existingParameter.Value = parameter.Value;
            }
        }

        // remove deleted parameters
        var deletedParameters = new List<MacroExecutionParameter>();
        foreach (var parameter in ParametersList)
        {
            var proxyParameter = parametersList.FirstOrDefault(p => p.PropertyName == parameter.Name);
            if (proxyParameter == null)
            {
                deletedParameters.Add(parameter);
            }
        }

        if (deletedParameters.Count > 0)
        {
            foreach (var currentParameter in deletedParameters)
            {
                ParametersList.Remove(currentParameter);
            }
        }
    }

    /// <summary>
    /// Raises the Modified event
    /// </summary>
    private void OnModified()
    {
        Modified?.Invoke(this, EventArgs.Empty);
    }

    #endregion
}
