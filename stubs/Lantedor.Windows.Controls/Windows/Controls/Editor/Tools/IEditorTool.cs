// Stand-in for Lantedor.Windows.Controls.Editor.Tools.IEditorTool (host platform's tool of an editor canvas, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls.Editor.Tools
{
    public interface IEditorTool
    {
    }
}
