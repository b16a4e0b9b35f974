// Stand-in for the host platform's configuration library: a section was replaced.
using System;

namespace Lantedor.Configuration.Core
{
    public class SectionChangedEventArgs<T> : EventArgs
    {
        public SectionChangedEventArgs(T oldSection, T newSection) { OldSection = oldSection; NewSection = newSection; }
        public T OldSection { get; }
        public T NewSection { get; }
    }
}
