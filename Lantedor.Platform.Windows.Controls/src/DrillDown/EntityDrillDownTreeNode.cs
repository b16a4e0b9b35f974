namespace Lantedor.Platform.Windows.Controls.DrillDown
{
    using Lantedor.Platform.Common.Core;
    using Lantedor.Sentinel.Common.Config.Define;
    using Lantedor.Sentinel.Common.Enumerations;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Windows.Data.Comparers;
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Represents a drilldown node for entity
    /// </summary>
    public class EntityDrillDownTreeNode : CategoryDrillDownTreeNode, IComparable
    {
        #region Members

        /// <summary>
        /// The GUID of the entity
        /// </summary>
        private readonly Guid m_guidEntity = Guid.Empty;

        /// <summary>
        /// A comparer that can order displayed items fairly by giving preference to numbers in strings
        /// </summary>
        private static readonly NaturalStringComparer m_comparer = new NaturalStringComparer();

        #endregion


        #region Properties
        /// <summary>
        /// Gets a value indicating whether this node can be navigated to.
        /// </summary>
        public override bool CanNavigateTo
        {
            get
            {
                // Navigation is allowed per entity type by its global definition, not per
                // individual entity.
                return Sentinel.Common.Config.Define.GlobalTypes.GetEntityDefinition(CategoryType).CanNavigateTo;
            }
        }

        /// <summary>
        /// The entity guid.
        /// </summary>
        public Guid EntityGuid => m_guidEntity;

        /// <summary>
        /// Override
        /// </summary>
        public Guid OverrideGotoEntityGuid { get; set; }
        #endregion

        #region Static

        /// <summary>
        /// Initializes static members of the <see cref="EntityDrillDownTreeNode"/> class.
        /// </summary>
        static EntityDrillDownTreeNode()
        {
            var baseStyle = Application.Current.Resources[typeof(TreeViewItem)] as Style;
            if (baseStyle != null)
            {
                var style = new Style(typeof(EntityDrillDownTreeNode), baseStyle);
                Application.Current.Resources.Add(typeof(EntityDrillDownTreeNode), style);
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityDrillDownTreeNode"/> class.
        /// </summary>
        /// <param name="sText">The text.</param>
        /// <param name="eType"> The type of entity</param>
        /// <param name="guidEntity">The entity guid.</param>
        /// <param name="proxy"></param>
        public EntityDrillDownTreeNode(string sText, EntityType eType, Guid guidEntity, IDatastoreProxy proxy)
            : base(null, eType, false)
        {
            Icon = EntityImage.GetSmallImage(proxy, guidEntity);
            // Marked as populated so that no child loading is attempted for a single entity leaf.
            IsCategoryPopulated = true;
            m_guidEntity = guidEntity;
            Text = sText;
        }

        #endregion

        #region Implementation of IComparable

        /// <summary>
        /// Compares this instance with the specified <see cref="object"/>, first by category type and then by text.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
        /// <returns>
        /// A value indicating the relative order of this instance and the specified <see cref="object"/>.
        /// </returns>
        public int CompareTo(object obj)
        {
            EntityDrillDownTreeNode node = obj as EntityDrillDownTreeNode;

            // Any non-entity object or null sorts before this node.
            if (node == null)
                return 1;

            if (node == this)
                return 0;

            // Ordering is by category type first, then by natural text order, so "Door 2" comes
            // before "Door 10".
            int nDiff = CategoryType.CompareTo(node.CategoryType);
            if (nDiff == 0)
                return m_comparer.Compare(Text, node.Text);
            return nDiff;
        }

        #endregion
    }
}
