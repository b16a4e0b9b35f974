namespace Lantedor.Platform.Maps.Controls.Menu;

using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Platform.Windows.Controls.Incidents;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;

/// <summary>
/// A layer menu item that supports Piano Glass appearance.
/// </summary>
internal sealed class CreateIncidentMenuItem : MenuItem
{
    /// <summary>
    /// Gets the workspace.
    /// </summary>
    private readonly IWorkspace m_workspace;

    /// <summary>
    /// Gets the location.
    /// </summary>
    private readonly Coordinate m_location;

    /// <summary>
    /// Initializes static members of the <see cref="CreateIncidentMenuItem" /> class.
    /// </summary>
    static CreateIncidentMenuItem()
    {
        // Create an implicit style for LayerMenuItem (with piano glass look).
        // WPF doesn't allow to inferit ControlTemplate so you have to do this trick
        try
        {
            // Same implicit style setup as the other menu items. A missing Application or resource
            // leaves the default look.
            var baseStyle = Application.Current.Resources["PianoGlassMenuItem"] as Style;
            if (baseStyle != null)
            {
                var newStyle = new Style(typeof(CreateIncidentMenuItem), baseStyle);
                Application.Current.Resources.Add(typeof(CreateIncidentMenuItem), newStyle);
            }
        }
        catch
        {
            // Application.Current may not be defined.
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CreateIncidentMenuItem"/> class.
    /// </summary>
    /// <param name="workspace">The workspace.</param>
    /// <param name="location">The location.</param>
    public CreateIncidentMenuItem(IWorkspace workspace, Coordinate location)
    {
        m_workspace = workspace;
        m_location = location;
        this.Header = TLanguage.GetString(12122);
        this.Icon = ImageProvider.GetImageWPF(Images.SmallImage.IncidentNew);
    }

    /// <summary>
    /// Occurs when a menu item is activated through the keyboard or mouse.
    /// </summary>
    protected override void OnClick()
    {
        base.OnClick();

        // The using block disposes the dialog once ShowDialog returns.
        using (var dialog = new CreateIncidentDlg())
        {
            // ActiveMonitor must be non-null here. Owning the dialog by that window keeps it above
            // it while modal.
            dialog.Owner = this.m_workspace.ActiveMonitor.Window;
            dialog.ShowInTaskbar = false;
            dialog.IsMandatory = false;
            dialog.Location = this.m_location;
            dialog.Initialize(m_workspace);

            // Blocks until the dialog closes. The dialog result is ignored.
            dialog.ShowDialog();
        }
    }
}
