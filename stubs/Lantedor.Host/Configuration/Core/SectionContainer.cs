// Stand-in for the host platform's configuration library: holds one configuration section read from a file.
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

        public T Section { get; }
    }
}
