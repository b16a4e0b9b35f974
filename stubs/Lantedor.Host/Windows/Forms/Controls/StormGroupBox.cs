// Stand-in for the host platform's Windows Forms toolkit control StormGroupBox (Lantedor.Windows.Forms.Controls): the framework's GroupBox with the shared skin.
namespace Lantedor.Windows.Forms.Controls
{
    public class StormGroupBox : System.Windows.Forms.GroupBox
    {
        public static SkinManager SkinManager { get; set; }
    }
}
