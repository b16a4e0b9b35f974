// Stand-in for the host platform's drill-down of an entity.
using System;

namespace Lantedor.Platform.Interfaces.DrillDown
{
    public interface IDrillDown
    {
        System.Collections.ObjectModel.ObservableCollection<IDrillDownTreeNode> Nodes { get; }

        IDrillDownTreeNode Root { get; }

        Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity CurrentEntity { get; set; }

        event EventHandler Modified;

        event EventHandler PopulationCompleted;

        bool CanEdit(IDrillDownTreeNode drillDownTreeNode);

        bool CanInsert(IDrillDownTreeNode drillDownTreeNode);

        bool CanModifyEntity(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity entity, IDrillDownTreeNode drillDownTreeNode);

        bool CanNavigateTo(IDrillDownTreeNode drillDownTreeNode);

        bool CanRemove(IDrillDownTreeNode drillDownTreeNode);

        void Edit(IDrillDownTreeNode drillDownTreeNode);

        void EndEdit();

        void Insert(IDrillDownTreeNode drillDownTreeNode);

        void Remove(IDrillDownTreeNode drillDownTreeNode);

        void Reset();

        void SubscribeToProxy(bool fSubscribe);

        bool UpdateNeeded(Lantedor.Synergis.Routables.Events.EventUpdateData oEvent, bool fLocalUpdate, bool fIsLast);

        void Dispose();
    }
}
