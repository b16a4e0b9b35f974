// Stand-in for the host platform's Windows Forms toolkit control StormPanel (Lantedor.Windows.Forms.Controls): the framework's Panel with the shared skin.
namespace Lantedor.Windows.Forms.Controls
{
    public class StormPanel : System.Windows.Forms.Panel
    {
        public static SkinManager SkinManager { get; set; }

        /// <summary>Whether the skin's texture is painted as the panel's background.</summary>
        public bool PaintTexture { get; set; } = true;
    }
}
