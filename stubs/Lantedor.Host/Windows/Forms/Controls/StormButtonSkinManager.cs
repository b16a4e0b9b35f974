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

        /// <summary>The look of a skinned button (combinable).</summary>
        [System.Flags]
        public enum ButtonStyle
        {
            Standard = 0,
            GlassUp = 1,
            GlassDown = 2,
            Centered = 4
        }
    }
}
