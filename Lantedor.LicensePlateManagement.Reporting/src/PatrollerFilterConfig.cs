/*
 * Configures an entity filter so that only patroller entities are shown and selectable, one at a
 * time, with IsCheckable false.
 */
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Platform.Windows.Controls.Filters;
using System.Collections.Generic;
using System.Windows.Controls;

#nullable disable
namespace Lantedor.Synergis.Reporting.AutoVu;

internal sealed class PatrollerFilterConfig : EntityFilterConfig
{
  /// <summary>
  /// Each read builds a new collection, so changing a returned one does not affect later reads.
  /// </summary>
  public override IEntityTypeCollectionData EntityTypes => new EntityTypeCollectionData()
  {
    EntityType.Patroller
  };

  public override bool IsCheckable => false;

  public override IList<EntityType> SelectableEntityTypes => new List<EntityType>()
  {
    EntityType.Patroller
  };

  public override SelectionMode SelectionMode => SelectionMode.Single;
}
