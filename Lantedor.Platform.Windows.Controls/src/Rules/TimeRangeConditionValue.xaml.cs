/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Rules;

public partial class TimeRangeConditionValue : UserControl
{
    public TimeRangeConditionValue()
    {
        InitializeComponent();
    }
}
