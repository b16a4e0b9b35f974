// Stand-in for WPF's System.Windows.ResourceDictionary (tests under Mono): holds the dictionaries merged into it.
using System.Collections.ObjectModel;

namespace System.Windows
{
    public class ResourceDictionary
    {
        public Collection<ResourceDictionary> MergedDictionaries { get; } = new Collection<ResourceDictionary>();
    }
}
