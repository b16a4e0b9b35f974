// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportHelper (helpers the reports share: columns, images, cell templates).
using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Synergis.Reporting
{
    public static class ReportHelper
    {
        /// <summary>The column of that name, added to the table when it has none.</summary>
        public static DataColumn InsertColumn(DataTable dataTable, string columnName, Type type) =>
            ReportMergingMethods.InsertColumn(dataTable, columnName, type);

        /// <summary>The image the bytes encode (null when there are none).</summary>
        public static ImageSource ExtractImage(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }
            var image = new BitmapImage();
            using (var stream = new MemoryStream(data))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            image.Freeze();
            return image;
        }

        /// <summary>A cell template showing the value of the row's column that holds an entity's id.</summary>
        public static DataTemplate BuildEntityDataTemplate(IWorkspace workspace, string idColumnName)
        {
            Guard.ArgumentNotNull(workspace, nameof(workspace));
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding("[" + idColumnName + "]"));
            return new DataTemplate { VisualTree = text };
        }
    }
}
