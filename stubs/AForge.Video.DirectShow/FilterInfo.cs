// Stand-in for AForge.Video.DirectShow.FilterInfo: one DirectShow filter (device), its name and moniker.
namespace AForge.Video.DirectShow
{
    public class FilterInfo
    {
        public FilterInfo(string name, string monikerString)
        {
            Name = name;
            MonikerString = monikerString;
        }

        public string Name { get; }

        public string MonikerString { get; }
    }
}
