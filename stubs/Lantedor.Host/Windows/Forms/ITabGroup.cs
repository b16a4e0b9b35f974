// Stand-in for the host toolkit's Lantedor.Windows.Forms.ITabGroup (a group of pages of a tab control).

namespace Lantedor.Windows.Forms
{
    public interface ITabGroup
    {
    }
}
