// Stand-in for the host platform's Windows Forms toolkit control StormCheckBox (Lantedor.Windows.Forms.Controls): the framework's CheckBox with the shared skin.
namespace Lantedor.Windows.Forms.Controls
{
    public class StormCheckBox : System.Windows.Forms.CheckBox
    {
        public static SkinManager SkinManager { get; set; }
    }
}
