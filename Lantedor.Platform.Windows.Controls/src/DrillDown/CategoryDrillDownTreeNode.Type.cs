using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls.DrillDown
{
    public partial class CategoryDrillDownTreeNode
    {
        /// <summary>
        /// Initializes a category of the given entity type with the given text and no icon.
        /// </summary>
        public CategoryDrillDownTreeNode(string sText, EntityType eType, bool fCanInsertChildren)
            : this(sText, new EntityTypeData(eType), fCanInsertChildren, null)
        {
        }

        /// <summary>
        /// Gets the entity type of the category.
        /// </summary>
        public EntityType CategoryType => CategoryTypeData.Type;
    }
}
