/*
 * Presents the system configuration entity as a cardholder-view partition browser item built on
 * the base partition item. It reports the root partition Guid and the SystemConfig type, exposes
 * the configuration's root partitions as its children, and takes its icon from the small
 * SystemConfig image.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using Lantedor.Epsilon.Common.Interfaces;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.BusinessObjects;
using Lantedor.Sentinel.Resources;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;

namespace Lantedor.Platform.Windows.Controls
{
   /// <summary>
   /// Class which handles the creation of the cardholder view SYSTEM config partition browser item
   /// </summary>
   public class CardholderViewSystemConfigPartitionBrowserItem : CardholderViewPartitionItem
   {
      public override Guid Guid
      {
         // Identity is fixed to the shared root partition Guid instead of coming from the wrapped
         // entity.
         get { return Lantedor.Synergis.Common.Guids.RootPartition; }
      }

      public override Synergis.Common.Enumerations.EntityType Type
      {
         get { return EntityType.SystemConfig; }
      }

      protected override List<Guid> ChildPartitions
      {
         get
         {
            var partitions = new List<Guid>();
            // If the wrapped entity is not a system configuration, the cast yields null and an
            // empty list is returned instead of throwing.
            var entity = m_boEntity as Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSystemConfiguration;
            if (entity != null)
            {
               // Replaces the empty default with the configuration's root partition ids.
               partitions = entity.RootPartitions;
            }

            return partitions;
         }
      }

      /// <summary>
      /// CardholderViewSystemConfigPartitionBrowserItem constructor
      /// </summary>
      /// <param name="workspace">workspace interface</param>
      /// <param name="presenter">System config partition browser item presenter</param>
      /// <param name="systemConfig">System config partition browser item entity</param>
      public CardholderViewSystemConfigPartitionBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity systemConfig)
         : base(workspace, presenter, systemConfig)
      {
      }

      public override void UpdateIcon()
      {
         // The icon comes from the fixed SystemConfig type, not from the wrapped entity's state.
         Icon = ImageProvider.GetImageSource(Synergis.Common.Enumerations.Extension.GetSmallImage(EntityType.SystemConfig));
      }
   }
}
