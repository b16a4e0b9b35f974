// Stand-in for the host platform's map host (Lantedor.Platform.Interfaces.Maps.IMapHost).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapHost
    {
        /// <summary>The id of the map shown.</summary>
        System.Guid MapId { get; set; }

        Lantedor.Mapping.Interface.LatLngRectangle ViewArea { get; set; }

        Lantedor.Geometry.Coordinate Center { get; set; }

        Lantedor.Mapping.Interface.IMapEngine MapEngine { get; }

        IMapMonitoring Monitoring { get; }

        bool IsMonitoring { get; set; }

        Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOMap GetMap();

        double GetScaleFactor(double latitude);

        System.Collections.Generic.IList<IMapObjectView> GetViews();

        System.Threading.Tasks.Task Add(System.Collections.Generic.IList<IMapObject> mapObjects);

        void Remove(System.Collections.Generic.IList<IMapObject> mapObjects);

        void ZoomIn();

        void ZoomOut();

        void ZoomOnEntity(RequestedEntityContext context);

        void FindAndZoomOnEntity(RequestedEntityContext context, bool changeMapAutomatically = true);

        void FindAndSelectEntity(RequestedEntityContext context, bool changeMapAutomatically);

        void DisplayEntities(System.Collections.Generic.IList<System.Guid> entities, bool displayInNewTask = false);

        void DisplayEntities(System.Collections.Generic.IList<System.Guid> entities, int monitorId, bool displayInNewTask = false, bool allowRemoteMonitor = false);

        void DisplayNotificationTileContent(IMapObjectView view, Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection fields, bool force = false);

        bool AreEventsHidden(IMapObjectView view);

        void ShowEvents(IMapObjectView view);

        void HideEvents(IMapObjectView view);

        void HideTile(IMapObjectView view, bool shouldKeepBubblesOpen = false);

        void HideNotification(IMapObjectView view);

        bool HasNotification(IMapObjectView view);

        bool HasAlarmNotification(IMapObjectView view);

        bool HasAlarmTile(IMapObjectView view, System.Guid alarmGuid, int alarmInstanceId);

        void DetachAll();
    }
}
