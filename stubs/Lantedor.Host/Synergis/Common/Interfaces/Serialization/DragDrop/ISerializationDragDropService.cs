// Stand-in for the host platform's workspace service turning values into drag-and-drop data and back.
namespace Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop
{
    public interface ISerializationDragDropService : Lantedor.Workspace.Services.IService
    {
    }
}
