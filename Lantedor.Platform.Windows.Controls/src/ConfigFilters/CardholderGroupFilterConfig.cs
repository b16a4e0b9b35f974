/*
 * Restricts an entity filter to cardholder groups, shown with checkboxes, with several groups
 * selectable at once.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls.ConfigFilters
{
    public class CardholderGroupFilterConfig : EntityFilterConfig
    {
        public override IEntityTypeCollectionData EntityTypes
        {
            get
            {
                // A new collection is built on every read, so a caller that changes the returned
                // collection does not affect later reads.
                return new EntityTypeCollectionData
                {
                    { EntityType.CardholderGroup }
                };
            }
        }

        public override bool IsCheckable => true;

        public override IList<EntityType> SelectableEntityTypes => new List<EntityType> { EntityType.CardholderGroup };

        public override SelectionMode SelectionMode => SelectionMode.Multiple;
    }
}
