// Stand-in for the host platform's Lantedor.Synergis.Reporting.Templates.DateTimeTemplateCtl: a report cell showing, in
// local time, the UTC date of the row's column named by its Tag.
using System;
using System.Data;
using System.Windows.Controls;

namespace Lantedor.Synergis.Reporting.Templates
{
    public class DateTimeTemplateCtl : TextBlock
    {
        public DateTimeTemplateCtl()
        {
            DataContextChanged += (sender, e) => Text = FormatValue(DataContext, Tag as string);
        }

        public static string FormatValue(object row, string fieldName)
        {
            var dataRow = row is DataRowView view ? view.Row : row as DataRow;
            if (dataRow == null || fieldName == null || !dataRow.Table.Columns.Contains(fieldName) || !(dataRow[fieldName] is DateTime value))
                return string.Empty;
            return DateTime.SpecifyKind(value, DateTimeKind.Utc).ToLocalTime().ToString();
        }
    }
}
