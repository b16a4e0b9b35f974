// Stand-in for the host platform's Windows Forms toolkit control StormComboStrip (Lantedor.Windows.Forms.Controls): the framework's ToolStrip with the shared skin.
namespace Lantedor.Windows.Forms.Controls
{
    public class StormComboStrip : System.Windows.Forms.ToolStrip
    {
        public static SkinManager SkinManager { get; set; }
    }
}
