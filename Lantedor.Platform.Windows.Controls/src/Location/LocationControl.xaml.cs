using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.Configurations;

namespace Lantedor.Platform.Windows.Controls.Location;

/// <summary>
/// Interaction logic for LocationControl.xaml
/// </summary>
public partial class LocationControl : UserControl
{
    /// <summary>
    /// Longitude label dependency property
    /// </summary>
    public static readonly DependencyProperty LongitudeLabelProperty =
        DependencyProperty.Register(nameof(LongitudeLabel), typeof(string), typeof(LocationControl), new PropertyMetadata(string.Empty));

    /// <summary>
    /// Latitude label dependency property
    /// </summary>
    public static readonly DependencyProperty LatitudeLabelProperty =
        DependencyProperty.Register(nameof(LatitudeLabel), typeof(string), typeof(LocationControl), new PropertyMetadata(string.Empty));

    /// <summary>
    /// Longitude dependency property
    /// </summary>
    public static readonly DependencyProperty LongitudeProperty =
        DependencyProperty.Register(nameof(Longitude), typeof(double), typeof(LocationControl), new PropertyMetadata(default(double)));

    /// <summary>
    /// Latitude dependency property
    /// </summary>
    public static readonly DependencyProperty LatitudeProperty =
        DependencyProperty.Register(nameof(Latitude), typeof(double), typeof(LocationControl), new PropertyMetadata(default(double)));

    /// <summary>
    /// Longitude label
    /// </summary>
    public string LongitudeLabel
    {
        get => (string)GetValue(LongitudeLabelProperty);
        set => SetValue(LongitudeLabelProperty, value);
    }

    /// <summary>
    /// Latitute label
    /// </summary>
    public string LatitudeLabel
    {
        get => (string)GetValue(LatitudeLabelProperty);
        set => SetValue(LatitudeLabelProperty, value);
    }

    /// <summary>
    /// Longitude
    /// </summary>
    public double Longitude
    {
        get => (double)GetValue(LongitudeProperty);
        set => SetValue(LongitudeProperty, value);
    }

    /// <summary>
    /// Latitude
    /// </summary>
    public double Latitude
    {
        get => (double)GetValue(LatitudeProperty);
        set => SetValue(LatitudeProperty, value);
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public LocationControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Initialize the specified workspace.
    /// </summary>
    /// <param name="workspace">The workspace.</param>
    public void Initialize(IWorkspace workspace)
    {
        // Must run before the select button is used so the dialog receives the workspace; calling
        // it again replaces the previous one.
        Workspace = workspace;
    }

    private void OnButtonSelectPositionClick(object sender, RoutedEventArgs e)
    {
        // The dialog is disposed when the block exits, after its values have been read.
        using (var dlg = new SelectPositionDlg())
        {
            // The dialog is seeded with the control's current values, so opening it and confirming
            // without changes writes the same coordinates back.
            dlg.Latitude = Latitude;
            dlg.Longitude = Longitude;
            // Workspace is null until Initialize has been called, and that null is passed through
            // to the dialog as is.
            dlg.Initialize(Workspace);
            // ShowDialog returns a nullable bool; only an explicit true copies values back, so
            // cancel or close leaves Latitude and Longitude unchanged.
            if (dlg.ShowDialog() == true)
            {
                // Setting the dependency properties pushes the new values to the two-way bound
                // DoubleTextBox fields and to any outside bindings.
                Latitude = dlg.Latitude;
                Longitude = dlg.Longitude;
            }
        }
    }

    /// <summary>
    /// The workspace
    /// </summary>
    public IWorkspace Workspace { get; private set; }
}
