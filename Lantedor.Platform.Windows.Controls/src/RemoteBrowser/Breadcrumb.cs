using System.Collections.Generic;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser
{
    /// <summary>
    /// Shows the path of the current folder, one segment per folder from the top folder down.
    /// </summary>
    public class Breadcrumb : ItemsControl
    {
        /// <summary>
        /// Replaces the shown segments with those of the given path, in its order.
        /// </summary>
        public void GoToRange(IEnumerable<object> segments)
        {
            Items.Clear();
            foreach (object segment in segments)
            {
                Items.Add(segment);
            }
        }
    }
}
