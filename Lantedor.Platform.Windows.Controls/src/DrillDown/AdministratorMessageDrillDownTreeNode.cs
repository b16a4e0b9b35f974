/*
 * Defines a fixed tree node with a lightning icon and the localized text of resource 10941. The
 * static constructor registers a default style only once, and only when a TreeViewItem base style
 * exists.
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
    public class AdministratorMessageDrillDownTreeNode : DrillDownTreeNode
    {
        #region Ctor

        /// <summary>
        /// The Contains check prevents a second Add under the same key, which would make
        /// ResourceDictionary throw.
        /// </summary>
        static AdministratorMessageDrillDownTreeNode()
        {
            Style baseStyle = Application.Current.Resources[typeof(TreeViewItem)] as Style;
            if (baseStyle != null && !Application.Current.Resources.Contains(typeof(AdministratorMessageDrillDownTreeNode)))
            {
                Style defaultStyle = new Style(typeof(AdministratorMessageDrillDownTreeNode), baseStyle);
                Application.Current.Resources.Add(typeof(AdministratorMessageDrillDownTreeNode), defaultStyle);
            }
        }

        /// <summary>
        /// Takes no input, so every instance shows the same icon and text.
        /// </summary>
        public AdministratorMessageDrillDownTreeNode()
            : base(false)
        {
            Icon = ImageProvider.GetImageSource(Images.SmallImage.ImageLightening);
            Text = TLanguage.GetString(10941);
        }
        #endregion
    }
}
