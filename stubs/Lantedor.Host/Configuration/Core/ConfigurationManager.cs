// Stand-in for the host platform's configuration library: gives the sections kept in a configuration folder (each built from its default values).
using System.IO;

namespace Lantedor.Configuration.Core
{
    public class ConfigurationManager
    {
        public ConfigurationManager(string configurationDirectory)
        {
            ConfigurationDirectory = configurationDirectory;
        }

        public string ConfigurationDirectory { get; }

        /// <summary>The section named <paramref name="sectionName"/>, kept in that name's file of the folder.</summary>
        public SectionContainer<T> GetSectionContainer<T>(string sectionName) where T : class, new()
            => new SectionContainer<T>(Path.Combine(ConfigurationDirectory, sectionName + ".config"), new T());
    }
}
