// Stand-in for the host platform's Windows Forms toolkit control StormIPTextBox (Lantedor.Windows.Forms.Controls): the framework's TextBox with the shared skin.
namespace Lantedor.Windows.Forms.Controls
{
    public class StormIPTextBox : System.Windows.Forms.TextBox
    {
        public static SkinManager SkinManager { get; set; }
    }
}
