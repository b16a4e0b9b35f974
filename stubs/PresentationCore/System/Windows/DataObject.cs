// Stand-in for WPF's System.Windows.DataObject (PresentationCore), which Mono does not have: the drag data type the
// tile content builder service names, so that services implementing it load.
namespace System.Windows
{
    public class DataObject
    {
    }
}
