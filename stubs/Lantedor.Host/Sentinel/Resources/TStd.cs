// Stand-in for the host platform's named text ids of the standard dialogs (Lantedor.Sentinel.Resources.TStd); the
// product's id numbers are not in this tree, so each name has its own distinct number here.
namespace Lantedor.Sentinel.Resources
{
    public enum TStd
    {
        Page = 1,
        SearchDlg_Items,
        SearchDlg_ItemsSelected,
    }
}
