// Stand-in for the host platform's Windows Forms toolkit StormButtonSkinManager (Lantedor.Windows.Forms.Controls): keeps the skin it is given.
namespace Lantedor.Windows.Forms.Controls
{
    public static class StormButtonSkinManager
    {
        public static SkinManager SkinManager { get; private set; }

        public static void SetSkinManager(SkinManager skinManager)
        {
            SkinManager = skinManager;
        }

        [System.Flags]
        public enum ButtonStyle
        {
            Standard16 = 1,
            GlassUp = 2,
            GlassDown = 4,
            Centered = 8,
        }
    }
}
