// Stand-in for the host toolkit's Lantedor.Windows.Forms.ITabPage (a page of a tab control).

namespace Lantedor.Windows.Forms
{
    public interface ITabPage
    {
        System.Guid Identifier { get; }

        bool IsActive { get; set; }

        bool IsTabVisible { get; }
    }
}
