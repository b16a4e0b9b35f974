// Stand-in for the host toolkit's Lantedor.Windows.Forms.ITabPage (a page of a tab control).

namespace Lantedor.Windows.Forms
{
    public interface ITabPage
    {
    }
}
