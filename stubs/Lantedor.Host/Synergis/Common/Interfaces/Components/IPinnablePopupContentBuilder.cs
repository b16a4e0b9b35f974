// Stand-in for the host platform's component that builds the content of a pinnable popup.
using System.Windows;

namespace Lantedor.Synergis.Common.Interfaces.Components
{
    public interface IPinnablePopupContentBuilder
    {
        FrameworkElement CreateContent();
    }
}
