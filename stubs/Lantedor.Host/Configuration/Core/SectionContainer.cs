// Stand-in for the host platform's configuration library: holds one configuration section read from a file.
using System;

namespace Lantedor.Configuration.Core
{
    public class SectionContainer<T> where T : class
    {
        public SectionContainer(string fileName, T section)
        {
            FileName = fileName;
            Section = section;
        }

        public string FileName { get; }

        public T Section { get; private set; }

        /// <summary>Raised when the section is replaced (the file changed).</summary>
        public event EventHandler<SectionChangedEventArgs<T>> Changed;

        /// <summary>Replaces the section and tells the subscribers.</summary>
        public void Update(T section)
        {
            var old = Section;
            Section = section;
            Changed?.Invoke(this, new SectionChangedEventArgs<T>(old, section));
        }
    }
}
