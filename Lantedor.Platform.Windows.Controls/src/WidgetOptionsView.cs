using System.Windows;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;

namespace Lantedor.Platform.Windows.Controls;

/// <inheritdoc cref="IWidgetOptionsView" />
public class WidgetOptionsView: System.Windows.Controls.UserControl, IWidgetOptionsView
{
    /// <summary>
    /// Widget data property
    /// </summary>
    public static readonly DependencyProperty WidgetDataProperty = DependencyProperty.Register(nameof(WidgetData), typeof(IWidget), typeof(WidgetOptionsView), new PropertyMetadata(OnWidgetDataChanged));

    /// <summary>
    /// The widget data
    /// </summary>
    public IWidget WidgetData
    {
        get => (IWidget) GetValue(WidgetDataProperty);
        set => SetValue(WidgetDataProperty, value);
    }

    /// <summary>
    ///  Initializes a new instance of the <see cref="WidgetOptionsView" /> class.
    /// </summary>
    public WidgetOptionsView()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WidgetOptionsView"/> class.
    /// </summary>
    /// <param name="widgetData">The widget data.</param>
    public WidgetOptionsView(IWidget widgetData)
    {
        // Setting the property here fires OnWidgetDataChanged, so Refresh runs during
        // construction, before any derived constructor body.
        WidgetData = widgetData;
    }

    /// <summary>
    /// Refreshes the control.
    /// </summary>
    protected virtual void Refresh()
    {
    }

    /// <summary>
    /// Runs on every change including a reset to null, so Refresh overrides must handle a null
    /// WidgetData.
    /// </summary>
    private static void OnWidgetDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is WidgetOptionsView control)
        {
            control.Refresh();
        }
    }
}
