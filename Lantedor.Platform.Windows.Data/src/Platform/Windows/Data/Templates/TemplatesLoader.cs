using System.Linq;
using System.Windows;
using Lantedor.Synergis.Windows.Data;

namespace Lantedor.Platform.Windows.Data.Templates
{
    /// <summary>
    /// Loads the platform's data templates into the application's resources.
    /// </summary>
    public static class TemplatesLoader
    {
        /// <summary>
        /// Merges the platform's resource dictionaries into the current application's resources, once.
        /// Does nothing without a current application.
        /// </summary>
        public static void LoadTemplates()
        {
            var application = Application.Current;
            if (application == null)
                return;

            var merged = application.Resources.MergedDictionaries;
            if (!merged.OfType<SearchResultsResources>().Any())
                merged.Add(new SearchResultsResources());
        }
    }
}
