// Stand-in for the host platform's tool strip renderer (Lantedor.Drawing.Renderers): the framework's professional renderer.
namespace Lantedor.Drawing.Renderers
{
    public class StormBaseRenderer : System.Windows.Forms.ToolStripProfessionalRenderer
    {
    }
}
