// Stand-in for the host platform's workspace service turning values into drag-and-drop data and back.
namespace Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop
{
    public interface ISerializationDragDropService : Lantedor.Workspace.Services.IService
    {
        /// <summary>The value as drag-and-drop data (XML), or null when it cannot be.</summary>
        string Serialize(object value);

        /// <summary>The value the data stands for, or null.</summary>
        object Deserialize(string xml);
    }
}
