// Stand-in for AForge.Video.DirectShow.FilterInfoCollection: the DirectShow filters of a category. Without
// DirectShow (this machine) the system enumerator finds no filter, so the collection is empty.
using System;
using System.Collections.ObjectModel;

namespace AForge.Video.DirectShow
{
    public class FilterInfoCollection : ReadOnlyCollection<FilterInfo>
    {
        public FilterInfoCollection(Guid category)
            : base(new FilterInfo[0])
        {
            Category = category;
        }

        public Guid Category { get; }
    }
}
