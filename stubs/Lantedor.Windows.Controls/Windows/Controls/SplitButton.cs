// Stand-in for the toolkit's SplitButton (Lantedor.Windows.Controls): a button with a drop-down part; here the button
// part only (its Click).
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public class SplitButton : Button
    {
    }
}
