// Stand-in for the host platform's Windows Forms toolkit control MenuSegmentHeader (Lantedor.Windows.Forms.Controls): the framework's Label with the shared skin.
namespace Lantedor.Windows.Forms.Controls
{
    public class MenuSegmentHeader : System.Windows.Forms.Label
    {
        public static SkinManager SkinManager { get; set; }
    }
}
