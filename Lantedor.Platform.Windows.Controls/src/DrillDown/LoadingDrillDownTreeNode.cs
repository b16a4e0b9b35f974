using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls.DrillDown
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    /// <summary>
    /// Represents a loading node
    /// </summary>
    public class LoadingDrillDownTreeNode : DrillDownTreeNode
    {
        /// <summary>
        /// Initializes static members of the <see cref="LoadingDrillDownTreeNode"/> class.
        /// </summary>
        static LoadingDrillDownTreeNode()
        {
            var baseStyle = Application.Current.Resources[typeof(TreeViewItem)] as Style;
            if (baseStyle != null)
            {
                var style = new Style(typeof(LoadingDrillDownTreeNode), baseStyle);
                Application.Current.Resources.Add(typeof(LoadingDrillDownTreeNode), style);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadingDrillDownTreeNode"/> class.
        /// </summary>
        public LoadingDrillDownTreeNode()
            : base(false)
        {
            // Shows the no-event image with a localized text while children load.
            Icon = ImageProvider.GetImageSource(Images.SmallImage.NoEvent);
            Text = TLanguage.GetString(632);
        }
    }
}
