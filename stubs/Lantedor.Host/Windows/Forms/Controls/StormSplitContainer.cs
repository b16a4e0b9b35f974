// Stand-in for the host platform's Windows Forms toolkit control StormSplitContainer (Lantedor.Windows.Forms.Controls): the framework's SplitContainer with the shared skin.
namespace Lantedor.Windows.Forms.Controls
{
    public class StormSplitContainer : System.Windows.Forms.SplitContainer
    {
        public static SkinManager SkinManager { get; set; }
    }
}
