// Stand-in for the host platform's Windows Forms toolkit control StormTrackBar (Lantedor.Windows.Forms.Controls): the framework's TrackBar with the shared skin.
namespace Lantedor.Windows.Forms.Controls
{
    public class StormTrackBar : System.Windows.Forms.TrackBar
    {
        public static SkinManager SkinManager { get; set; }
    }
}
