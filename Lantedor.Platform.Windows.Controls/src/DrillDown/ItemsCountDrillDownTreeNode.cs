/*
 * Shows a count in the tree as a node with a lightning icon. The number is inserted into localized
 * format string 8141. The static constructor registers a default style derived from the
 * TreeViewItem style, and only once.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.DrillDown
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    /// <summary>
    /// Represents an item in the drill down treeview
    /// </summary>
    public class ItemsCountDrillDownTreeNode : DrillDownTreeNode
    {
        #region Ctor

        /// <summary>
        /// Skips registration when the base style is absent or a style for this type is already in
        /// the resources.
        /// </summary>
        static ItemsCountDrillDownTreeNode()
        {
            Style baseStyle = Application.Current.Resources[typeof(TreeViewItem)] as Style;
            if (baseStyle != null && !Application.Current.Resources.Contains(typeof(ItemsCountDrillDownTreeNode)))
            {
                Style defaultStyle = new Style(typeof(ItemsCountDrillDownTreeNode), baseStyle);
                Application.Current.Resources.Add(typeof(ItemsCountDrillDownTreeNode), defaultStyle);
            }
        }

        /// <summary>
        /// String.Format puts numberOfItems wherever the resource text has {0}, so 5 replaces that
        /// placeholder with "5".
        /// </summary>
        public ItemsCountDrillDownTreeNode(int numberOfItems) 
            : base(false)
        {
            Icon = ImageProvider.GetImageSource(Images.SmallImage.ImageLightening);
            Text = String.Format(TLanguage.GetString(8141), numberOfItems);
        }
        #endregion
    }
}
