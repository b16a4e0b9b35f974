// Stand-in for the host platform's source of a virtualizing list that finds the index of the first item matching typed text.
namespace Lantedor.Synergis.Windows.Controls
{
    public interface ITextSearchProvider
    {
        int PerformTextSearch(string search);
    }
}
