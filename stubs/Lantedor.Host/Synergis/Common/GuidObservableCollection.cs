// Stand-in for the host platform's observable collection of entity ids.
using System;
using System.Collections.ObjectModel;

namespace Lantedor.Synergis.Common
{
    public class GuidObservableCollection : ObservableCollection<Guid>
    {
    }
}
