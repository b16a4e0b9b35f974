// Stand-in for the host platform's Windows Forms look-and-feel manager (Lantedor.Windows.Forms): owns one skin manager.
namespace Lantedor.Windows.Forms
{
    public class LooknFeelManager
    {
        public SkinManager SkinManager { get; } = new SkinManager();
    }
}
