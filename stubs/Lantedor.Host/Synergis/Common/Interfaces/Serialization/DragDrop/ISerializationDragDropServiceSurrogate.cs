// Stand-in for the host platform's contract of a value that gives its own data for drag and drop.
namespace Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop
{
    public interface ISerializationDragDropServiceSurrogate
    {
        object SerializeDragDropSurrogate();

        object DeserializeDragDropSurrogate(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, object obj);
    }
}
