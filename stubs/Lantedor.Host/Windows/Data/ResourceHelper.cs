// Stand-in for the host platform's resource helper (Lantedor.Windows.Data): merges a resource dictionary of an assembly into an application's resources.
using System;
using System.Reflection;
using System.Windows;

namespace Lantedor.Windows.Data
{
    public static class ResourceHelper
    {
        /// <summary>Merges the dictionary at <paramref name="relativePath"/> in <paramref name="assembly"/> into the application's resources; false when there is no application or the dictionary cannot be loaded.</summary>
        public static bool TryMergeResourceDictionary(System.Windows.Application application, Assembly assembly, string relativePath)
        {
            if (application == null || assembly == null || string.IsNullOrEmpty(relativePath))
                return false;
            try
            {
                var uri = new Uri("/" + assembly.GetName().Name + ";component/" + relativePath.TrimStart('/'), UriKind.Relative);
                if (System.Windows.Application.LoadComponent(uri) is ResourceDictionary dictionary)
                {
                    application.Resources.MergedDictionaries.Add(dictionary);
                    return true;
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is InvalidOperationException || e is System.Windows.Markup.XamlParseException)
            {
            }
            return false;
        }
    }
}
