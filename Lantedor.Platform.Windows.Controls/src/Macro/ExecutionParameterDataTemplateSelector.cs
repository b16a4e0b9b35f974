namespace Lantedor.Platform.Windows.Controls.Macro;

using System;
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Datatemplate selector for execution parameter types.
/// </summary>
public class ExecutionParameterDataTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// Gets or sets the parameter boolean template.
    /// </summary>
    public DataTemplate ParameterBooleanTemplate
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the parameter date time template.
    /// </summary>
    public DataTemplate ParameterDateTimeTemplate
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the parameter double template.
    /// </summary>
    public DataTemplate ParameterDoubleTemplate
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the parameter guid template.
    /// </summary>
    public DataTemplate ParameterGuidTemplate
    {
        get;
        set;
    }
    /// <summary>
    /// Gets or sets the parameter int template.
    /// </summary>
    public DataTemplate ParameterIntTemplate
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the parameter string template.
    /// </summary>
    public DataTemplate ParameterStringTemplate
    {
        get;
        set;
    }

    /// <summary>
    /// When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate" /> based on custom logic.
    /// </summary>
    /// <param name="item">The data object for which to select the template.</param>
    /// <param name="container">The data-bound object.</param>
    /// <returns>
    /// Returns a <see cref="T:System.Windows.DataTemplate" /> or null. The default value is null.
    /// </returns>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        // Anything that is not a MacroExecutionParameter gets the string editor.
        if (item is not MacroExecutionParameter parameter)
        {
            return ParameterStringTemplate;
        }

        // Compared by exact type, so nullable or derived types fall through to the string
        // template.
        if (parameter.ProxyParameterType == typeof(int))
        {
            return ParameterIntTemplate;
        }

        if (parameter.ProxyParameterType == typeof(bool))
        {
            return ParameterBooleanTemplate;
        }

        if (parameter.ProxyParameterType == typeof(double))
        {
            return ParameterDoubleTemplate;
        }

        if (parameter.ProxyParameterType == typeof(DateTime))
        {
            return ParameterDateTimeTemplate;
        }

        if (parameter.ProxyParameterType == typeof(Guid))
        {
            return ParameterGuidTemplate;
        }

        // Default (string)
        return ParameterStringTemplate;
    }
}
