// Stand-in for the host platform's skin a library registers: its name, where its resource dictionaries are and which ones hold the dark and light variants (Lantedor.Themes.Theme).
namespace Lantedor.Themes
{
    public class Theme
    {
        public Theme(string name, string path, string resources, string darkResources, string lightResources, string family)
        {
            Name = name;
            Path = path;
            Resources = resources;
            DarkResources = darkResources;
            LightResources = lightResources;
            Family = family;
        }
    
        public string Name { get; }
    
        public string Path { get; }
    
        public string Resources { get; }
    
        public string DarkResources { get; }
    
        public string LightResources { get; }
    
        public string Family { get; }
    }
}
