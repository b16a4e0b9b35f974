// Stand-in for the host platform's Windows Forms toolkit Segment (Lantedor.Windows.Forms.Controls): keeps the skin it is given.
namespace Lantedor.Windows.Forms.Controls
{
    public class Segment : System.Windows.Forms.Control
    {
        public static SkinManager SkinManager { get; private set; }

        public static void SetSkinManager(SkinManager skinManager)
        {
            SkinManager = skinManager;
        }
    }
}
