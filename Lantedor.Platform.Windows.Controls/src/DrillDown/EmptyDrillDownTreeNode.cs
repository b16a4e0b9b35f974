using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls.DrillDown
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    /// <summary>
    /// Represents an empty node
    /// </summary>
    public class EmptyDrillDownTreeNode : DrillDownTreeNode
    {
        /// <summary>
        /// Initializes static members of the <see cref="EmptyDrillDownTreeNode"/> class.
        /// </summary>
        static EmptyDrillDownTreeNode()
        {
            // Each node type gets a style based on the application's TreeViewItem style, since a
            // subclass does not pick up the style keyed to its base type.
            var baseStyle = Application.Current.Resources[typeof(TreeViewItem)] as Style;
            if (baseStyle != null)
            {
                var style = new Style(typeof(EmptyDrillDownTreeNode), baseStyle);
                // Runs once per type; Add throws if the key already exists, and
                // Application.Current must exist when the type is first used.
                Application.Current.Resources.Add(typeof(EmptyDrillDownTreeNode), style);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmptyDrillDownTreeNode"/> class.
        /// </summary>
        public EmptyDrillDownTreeNode()
            : base(false)
        {
            // The base constructor is passed false, and the node shows the no-child image with a
            // localized text.
            Icon = ImageProvider.GetImageSource(Images.SmallImage.NoChild);
            Text = TLanguage.GetString(637);
        }
    }
}
