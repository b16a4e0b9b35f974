// Stand-in for the host platform's attribute naming the type that drag-and-drop data stands for.
namespace Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop
{
    [System.AttributeUsage(System.AttributeTargets.Class, Inherited = false)]
    public sealed class SerializationDragDropServiceSurrogateAttribute : System.Attribute
    {
        public SerializationDragDropServiceSurrogateAttribute(System.Type type)
        {
            Type = type;
        }

        public System.Type Type { get; }
    }
}
