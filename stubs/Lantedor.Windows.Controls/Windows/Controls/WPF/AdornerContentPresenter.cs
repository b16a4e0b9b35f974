// Stand-in for Lantedor.Windows.Controls.WPF.AdornerContentPresenter (host toolkit's adorner that shows content over an element, assembly Lantedor.Windows.Controls).
using System.Windows;
using System.Windows.Documents;

namespace Lantedor.Windows.Controls.WPF
{
    public class AdornerContentPresenter : Adorner
    {
        public AdornerContentPresenter(UIElement adornedElement)
            : base(adornedElement)
        {
        }
    }
}
