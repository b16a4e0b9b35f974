using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls;

/// <summary>
/// A control that refreshes the browser.
/// </summary>
public partial class EntityBrowserRefreshControl : UserControl
{
    /// <summary>
    /// Gets or sets a value indicating whether this instance is querying.
    /// </summary>
    /// <value><c>true</c> if this instance is querying; otherwise, <c>false</c>.</value>
    public bool IsQuerying
    {
        get => (bool)GetValue(IsQueryingProperty);
        set => SetValue(IsQueryingProperty, value);
    }

    protected EntityBrowserProvider Provider { get; private set; }

    /// <summary>
    /// Identifies the <see cref="IsQuerying"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsQueryingProperty =
        DependencyProperty.Register(nameof(IsQuerying), typeof(bool), typeof(EntityBrowserRefreshControl), new PropertyMetadata(false));

    /// <summary>
    /// Initializes a new instance of the <see cref="EntityBrowserRefreshControl"/> class.
    /// </summary>
    public EntityBrowserRefreshControl()
    {
        InitializeComponent();
    }

    private void OnButtonRefreshBrowser(object sender, RoutedEventArgs e)
    {
        // Refreshing goes through the enclosing EntityBrowser; outside one the click does nothing.
        var browser = this.FindAncestor<EntityBrowser>();
        if (browser is not null)
        {
            browser.Refresh(null, false);
        }
    }

    private void OnProviderRefreshed(object sender, EventArgs e)
    {
        IsQuerying = false;
    }

    private void OnProviderRefreshing(object sender, EventArgs e)
    {
        IsQuerying = true;
    }

    /// <summary>
    /// IsQuerying follows the provider only after this runs; until the first Refreshing event it
    /// stays false.
    /// </summary>
    public void Initialize(EntityBrowserProvider provider)
    {
        Provider = provider;
        // Each call adds handlers, so calling again for the same provider attaches them twice.
        provider.Refreshing += OnProviderRefreshing;
        provider.Refreshed += OnProviderRefreshed;
    }
}
