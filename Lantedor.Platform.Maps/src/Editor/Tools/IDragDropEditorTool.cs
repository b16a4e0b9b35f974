/*
 * An editor tool that is handed the dropped entity through SetDroppedEntity.
 */
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls.Editor.Tools;

namespace Lantedor.Platform.Maps.Editor.Tools
{
    public interface IDragDropEditorTool : IEditorTool
    {
        void SetDroppedEntity(IBOEntity entity);
    }
}
