// Stand-in for the host platform's watcher of the fields of view drawn on a map (Lantedor.Platform.Interfaces.Maps.IMapFieldOfViewsMonitoring).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapFieldOfViewsMonitoring
    {
        bool IsMonitoring { get; set; }

        void AddItem(IFieldOfViewAdorner item);

        void RemoveItem(IFieldOfViewAdorner item);

        void ClearItems();

        /// <summary>Starts following the fields of view for that workspace.</summary>
        void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace);
    }
}
