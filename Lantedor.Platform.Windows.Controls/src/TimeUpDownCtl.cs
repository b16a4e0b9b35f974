using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Edits the time of a <see cref="System.DateTime"/> value (<see cref="DateTimePicker.Value"/>).
    /// </summary>
    public class TimeUpDownCtl : DateTimePicker
    {
    }
}
