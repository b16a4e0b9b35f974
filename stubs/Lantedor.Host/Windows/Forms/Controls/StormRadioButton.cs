// Stand-in for the host platform's Windows Forms toolkit control StormRadioButton (Lantedor.Windows.Forms.Controls): the framework's RadioButton with the shared skin.
namespace Lantedor.Windows.Forms.Controls
{
    public class StormRadioButton : System.Windows.Forms.RadioButton
    {
        public static SkinManager SkinManager { get; set; }
    }
}
