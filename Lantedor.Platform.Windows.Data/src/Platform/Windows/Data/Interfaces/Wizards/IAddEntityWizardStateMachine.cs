/*
 * Disposable wizard state machine for adding an entity, holding the parent entity, the parent
 * partition and the partitions the new entity is meant for.
 */
using Lantedor.Windows.Controls.Wizards;
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Data.Interfaces.Wizards
{
    public interface IAddEntityWizardStateMachine : IWizardStateMachine, IDisposable
    {
        Guid ParentEntity { get; set; }
        Guid ParentPartition { get; set; }
        List<Guid> DesiredPartitions { get; set; }
        void UpdateDesiredPartitions(Guid mainSelectedEntity, Guid specificPartition = default(Guid));
    }
}
