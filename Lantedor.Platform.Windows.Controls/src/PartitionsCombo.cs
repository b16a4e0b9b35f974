using System;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Events;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Represents partitions combo box
    /// </summary>
    public sealed class PartitionsCombo : ComboEntityBrowser
    {
        /// <summary>
        /// Required privilege property.
        /// </summary>
        public static readonly DependencyProperty RequiredPrivilegeProperty = DependencyProperty.Register("RequiredPrivilege", typeof(Privilege), typeof(PartitionsCombo), new UIPropertyMetadata(Privilege.None, OnPropertyRequiredPrivilegeChanged));

        /// <summary>
        /// Gets or sets the required privilege
        /// </summary>
        public Privilege RequiredPrivilege
        {
            get => (Privilege)GetValue(RequiredPrivilegeProperty);
            set => SetValue(RequiredPrivilegeProperty, value);
        }

        /// <summary>
        /// The selected partition
        /// </summary>
        private static readonly DependencyPropertyKey SelectedPartitionPropertyKey = DependencyProperty.RegisterReadOnly("SelectedPartition", typeof(Guid), typeof(PartitionsCombo), new PropertyMetadata(Guid.Empty));

        /// <summary>
        /// The selected partition
        /// </summary>
        public Guid SelectedPartition
        {
            get => (Guid)GetValue(SelectedPartitionPropertyKey.DependencyProperty);
            private set => SetValue(SelectedPartitionPropertyKey, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PartitionsCombo"/> class.
        /// </summary>
        public PartitionsCombo()
        {
            ViewType = typeof(EntityBrowserPartitionView);
            // Guid.Empty is a permitted selection and is also the default of SelectedPartition.
            IsEmptyGuidAllowed = true;
        }

        /// <summary>
        /// Method called when the required privilege changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnPropertyRequiredPrivilegeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is PartitionsCombo partitionsCombo)
            {
                partitionsCombo.OnRequiredPrivilegeChanged();
            }
        }

        /// <inheritdoc/>
        protected override void OnSelectionChanged()
        {
            // Mirror the base selection into the read-only SelectedPartition before base
            // notification runs, so handlers raised by the base already see the new value.
            SelectedPartition = SelectedEntity;
            base.OnSelectionChanged();
        }

        /// <summary>
        /// Method called when the EntityManager EntityAdded event is fired.
        /// </summary>
        private void OnEntityManagerEntityAdded(object sender, EntityAddedEventArgs e)
        {
            foreach (EventInsertData updatedEvent in e.Updates)
            {
                switch (updatedEvent.EntityType)
                {
                    case EntityType.Partition:
                        // A newly added partition arrives without the privilege filter, so the
                        // whole filter is reapplied once per partition update in the batch.
                        OnRequiredPrivilegeChanged();
                        break;
                }
            }
        }

        /// <summary>
        /// Method called when the required privilege property changed
        /// </summary>
        private void OnRequiredPrivilegeChanged()
        {
            // GetProvider may return null or another view before the view is built; the privilege
            // filter is then skipped and reapplied on the next call.
            if (GetProvider(typeof(EntityBrowserPartitionView)) is EntityBrowserPartitionView provider)
            {
                provider.ApplyPrivilegeOnSelectableItems(RequiredPrivilege);
            }
        }

        /// <summary>
        /// Initialize the control with a workspace and its corresponding proxy.
        /// </summary>
        /// <param name="workspace">The workspace to use.</param>
        public override void Initialize(IWorkspace workspace)
        {
            // A workspace without a proxy is rejected as well, since the base subscribes to proxy
            // events.
            if (workspace == null || workspace.Proxy == null)
            {
                throw new ArgumentNullException(nameof(workspace));
            }

            base.Initialize(workspace);
            // The filter is applied after base initialization so the provider exists, and before
            // the refresh so the first listing already honours RequiredPrivilege.
            OnRequiredPrivilegeChanged();

            // Clearing first makes repeated initialization leave exactly one selectable type,
            // partitions.
            SelectableEntityTypes.Clear();
            SelectableEntityTypes.Add(EntityType.Partition);

            Refresh();
        }

        /// <summary>
        /// Subscribe to workspace proxy events.
        /// </summary>
        protected override void SubscribeProxy()
        {
            base.SubscribeProxy();
            // EntityManager may be absent; the handler is then never attached, and the matching
            // guard in UnsubscribeProxy keeps detach symmetric.
            if (Proxy?.EntityManager != null)
            {
                Proxy.EntityManager.EntityAdded += OnEntityManagerEntityAdded;
            }
        }

        /// <summary>
        /// Unsubscribe from workspace proxy events.
        /// </summary>
        protected override void UnsubscribeProxy()
        {
            base.UnsubscribeProxy();
            if (Proxy?.EntityManager != null)
            {
                Proxy.EntityManager.EntityAdded -= OnEntityManagerEntityAdded;
            }
        }
    }
}
