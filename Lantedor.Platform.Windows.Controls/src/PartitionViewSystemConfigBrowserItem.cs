using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Data;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Represents a system configuration object in the Partition View browser.
    /// </summary>
    public sealed class PartitionViewSystemConfigBrowserItem : PartitionBrowserItem
    {
        #region Properties

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        /// <value>The unique ID.</value>
        public override Guid Guid => Guids.RootPartition;

        /// <summary>
        /// Gets the entity type.
        /// </summary>
        /// <value>The entity type.</value>
        public override EntityType Type => EntityType.SystemConfiguration;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PartitionViewSystemConfigBrowserItem"/> class.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="presenter">The presenter associated with this browser item.</param>
        /// <param name="systemConfig">The system config.</param>
        public PartitionViewSystemConfigBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity systemConfig)
            : base(workspace, presenter, systemConfig)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Updates the tool tip.
        /// </summary>
        public override Task UpdateToolTipTextAsync()
        {
            // Saas only
            if (Application.Current is SaasApplication)
            {
                // In the hosted service the tooltip is the system name in its root-tooltip form,
                // and the inherited tooltip logic is skipped.
                ToolTipText = RetrieveSystemName(generateRootTooltip: true);

                // The tooltip is set synchronously, so an already completed task is returned.
                return Task.CompletedTask;
            }

            return base.UpdateToolTipTextAsync();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Expands this item async.
        /// </summary>
        protected override Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
        {
            // Checked before building the set, so a cancelled expansion throws instead of
            // returning children.
            ct.ThrowIfCancellationRequested();

            // Only a system configuration entity carries the root partition list; any other entity
            // expands to an empty set instead of failing.
            if (m_boEntity is IBOSystemConfiguration sysConfig)
            {
                // Return the list of root partitions
                return Task.FromResult(new HashSet<Guid>(sysConfig.RootPartitions));
            }

            return Task.FromResult(new HashSet<Guid>());
        }

        /// <summary>
        /// Retrieves the name.
        /// </summary>
        /// <returns></returns>
        protected override string RetrieveName()
        {
            // The displayed name uses the plain form, so it differs from the hosted-service
            // tooltip.
            return RetrieveSystemName(false);
        }

        /// <summary>
        /// Updates the icon.
        /// </summary>
        public override void UpdateIcon()
        {
            // The icon comes only from the fixed SystemConfiguration type, never from entity
            // state.
            Icon = ImageProvider.GetImageSource(Type.GetSmallImage());
        }

        #endregion
    }
}
