/*
 * Models a category node in the drill-down tree. All public constructors except the EntityType one
 * chain into the private constructor. That constructor sets the text and the insert permission,
 * clears the populated flag and creates a new GUID for the category. The public constructors
 * differ in how they set the entity type and the icon. Population is tracked with a flag that can
 * only be turned on. ThreadProc stores a WaitCallback for asynchronous population. Remove keeps at
 * least one child by adding an empty placeholder after the last real child goes.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Platform.Interfaces.DrillDown;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Windows.Controls;
using ImageSource = System.Windows.Media.ImageSource;

namespace Lantedor.Platform.Windows.Controls.DrillDown
{
    /// <summary>
    /// A drill down treenode category.
    /// </summary>
    public partial class CategoryDrillDownTreeNode : DrillDownTreeNode
    {
        #region Data members
        /// <summary>
        /// The entity type grouped by this category. The SmallImage constructor sets it to None.
        /// </summary>
        private readonly EntityTypeData m_eEntityType;
        private readonly bool m_fCanInsertChildren;
        private readonly Guid m_guidCategory;
        /// <summary>
        /// Starts false and can only change to true, through IsCategoryPopulated.
        /// </summary>
        private bool m_fCategoryPopulated;
        private WaitCallback m_threadCallback;
        #endregion

        #region Ctor

        /// <summary>
        /// Uses the same style registration as the other nodes. This one adds without first
        /// checking whether the key is already present.
        /// </summary>
        static CategoryDrillDownTreeNode()
        {
            Style baseStyle = Application.Current.Resources[typeof(TreeViewItem)] as Style;
            if (baseStyle != null)
            {
                Style defaultStyle = new Style(typeof(CategoryDrillDownTreeNode), baseStyle);
                Application.Current.Resources.Add(typeof(CategoryDrillDownTreeNode), defaultStyle);
            }
        }

        public CategoryDrillDownTreeNode(EntityType eType, bool fCanInsertChildren) 
            : this(null, eType, fCanInsertChildren)
        {
            // The chained constructor received null text. Here the label is replaced with the
            // localized upper-case plural name from the type's definition.
            EntityTypeDefinition eTypeDef = GlobalTypes.GetEntityDefinition(eType);
            Text = TLanguage.GetString(eTypeDef.PluralNameUpperCaseResourceID);
        }

        /// <summary>
        /// The private constructor sets the text and flags first. The entity type and icon are then
        /// taken exactly as passed.
        /// </summary>
        public CategoryDrillDownTreeNode(string sText, EntityTypeData eType, bool fCanInsertChildren, ImageSource icon) 
            : this(sText, fCanInsertChildren)
        {
            m_eEntityType = eType;
            Icon = icon;
        }

        /// <summary>
        /// For categories that are not tied to an entity type, so CategoryTypeData reports None.
        /// </summary>
        public CategoryDrillDownTreeNode(string sText, Lantedor.Sentinel.Common.Enumerations.Images.SmallImage image, bool fCanInsertChildren)
            : this(sText, fCanInsertChildren)
        {
            m_eEntityType = EntityTypeData.None;
            Icon = ImageProvider.GetImageSource(image);
        }

        private CategoryDrillDownTreeNode(string sText, bool fCanInsertChildren) 
            : base(false)
        {
            Text = sText;
            m_fCategoryPopulated = false;
            m_fCanInsertChildren = fCanInsertChildren;
            // A fresh GUID per instance means two categories with the same text and type still
            // have different Category values.
            m_guidCategory = Guid.NewGuid();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets a value indicating whether children can be inserted
        /// </summary>
        public bool CanInsertChildren => m_fCanInsertChildren;

        /// <summary>
        /// Gets category
        /// </summary>
        public Guid Category => m_guidCategory;

        /// <summary>
        /// Gets entity type
        /// </summary>
        public EntityTypeData CategoryTypeData => m_eEntityType;

        /// <summary>
        /// Gets entity types
        /// </summary>
        public IEntityTypeCollectionData EntityTypes { get; } = new EntityTypeCollectionData();

        /// <summary>
        /// A value indicating whether this category is populated
        /// </summary>
        public bool IsCategoryPopulated
        {
            get
            {
                return m_fCategoryPopulated;
            }
            set
            {
                // OR-assignment makes the flag one-way: setting true and then false leaves it
                // true, and it can never be cleared.
                m_fCategoryPopulated |= value;
            }
        }

        /// <summary>
        /// Gets or sets the callback used to asynchronously populate the items contained in this category
        /// </summary>
        public WaitCallback ThreadProc
        {
            get
            {
                return m_threadCallback;
            }

            // The delegate is stored as given, and null is accepted.
            set
            {
                m_threadCallback = value;
            }
        }
        #endregion

        #region General functions

        /// <summary>
        /// Remove Drilldown node children items
        /// </summary>
        public void Remove(IDrillDownTreeNode drillDownTreeNode)
        {
            // Does nothing when the node is not a child or the list is null or empty.
            if (Items != null && Items.Count > 0 && Items.Contains(drillDownTreeNode))
            {
                Items.Remove(drillDownTreeNode);

                //populate the empty node
                if (Items.Count == 0)
                {
                    Items.Add(new EmptyDrillDownTreeNode());
                }
            }
        }
        #endregion
    }
}
