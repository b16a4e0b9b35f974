/*
 * Code-behind for a configuration sub-page that hands button clicks and checkbox changes to its
 * presenter, cast to MovedPagePresenter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lantedor.Platform.Windows.Controls.Configurations;

public partial class MovedPage : ConfigurationSubPageView
{
    public MovedPage()
    {
        InitializeComponent();
    }

    private void OnButtonNavigateClick(object sender, RoutedEventArgs e)
    {
        (Presenter as MovedPagePresenter)?.Navigate();
    }

    private async void OnCheckBoxDoNotShowAgainChecked(object sender, RoutedEventArgs e)
    {
        if (sender is CheckBox { } checkbox)
        {
            try
            {
                // The wait cursor covers the whole asynchronous call, and the finally block clears
                // it even if the call throws.
                Mouse.OverrideCursor = Cursors.Wait;
                // A null (indeterminate) IsChecked is passed as false.
                await (Presenter as MovedPagePresenter )?.ApplyFlagToRemoveAsync(checkbox.IsChecked.GetValueOrDefault());
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
    }
}
