/*
 * Gathers the XAML resource dictionaries that assemblies declare through FieldResourcesAttribute
 * into one shared ResourceDictionary and answers lookups from it. The static constructor scans the
 * assemblies already loaded in the app domain. LoadResources can be called again later to pick up
 * assemblies loaded since then, and s_loadedResources stops a URI from being merged twice.
 * GetResource searches the merged dictionaries by key, and GetWorkspaceConverters collects every
 * WorkspaceConverter value found in them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Windows.Data.Diagnostics;

namespace Lantedor.Synergis.Windows.Data.Fields
{
    /// <summary>
    /// Provides field resources methods 
    /// </summary>
    public static class FieldResourcesProvider
    {
        private static readonly ResourceDictionary s_resources;
        /// <summary>
        /// Records only URIs that loaded as a ResourceDictionary. A URI that failed or gave another
        /// type is not recorded, so a later LoadResources call tries it again.
        /// </summary>
        private static readonly List<Uri> s_loadedResources;

        static FieldResourcesProvider()
        {
            s_resources = new ResourceDictionary();
            s_loadedResources = new List<Uri>();
            LoadResources();
        }

        /// <summary>
        /// Load resources from all assemblies having the FieldResourcesAttribute.
        /// </summary>
        public static void LoadResources()
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var assembly in assemblies)
            {
                FieldResourcesAttribute[] attributes = null;

                try
                {
                    // Reading attributes can throw for some assemblies. The empty catch leaves
                    // attributes null, so that assembly is skipped and the scan continues.
                    attributes = (FieldResourcesAttribute[])assembly.GetCustomAttributes(typeof(FieldResourcesAttribute), false);
                }
                catch
                {
                    // Protection when loading dll from remote locations.
                }

                if (attributes != null && attributes.Length > 0)
                {
                    foreach (var attribute in attributes)
                    {
                        AssemblyName assemblyName = assembly.GetName();
                        // Builds a relative component URI; an assembly named Reports with location
                        // Fields.xaml gives /Reports;component/Fields.xaml.
                        string fullyQualifiedLocation = string.Format("/{0};component/{1}", assemblyName.Name, attribute.Location);
                        try
                        {
                            Uri uri = new Uri(fullyQualifiedLocation, UriKind.Relative);
                            if(!s_loadedResources.Contains(uri))
                            {
                                ResourceDictionary res = System.Windows.Application.LoadComponent(uri) as ResourceDictionary;
                                if (res != null)
                                {
                                    s_loadedResources.Add(uri);
                                    s_resources.MergedDictionaries.Add(res);
                                }
                            }
                        }
                        catch(Exception ex)
                        {
                            // A failure for one attribute is traced, and the loop moves on to the
                            // next attribute and assembly.
                            ApplicationDiagnostic.Trace(string.Format("Unable to load resources from the report's assembly {0}", assembly.FullName), ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get resource field provider.
        /// </summary>
        public static object GetResource(string key)
        {
            // The top-level dictionary holds no entries of its own. Contains and the indexer also
            // search its merged dictionaries, and an unknown key returns null.
            if (s_resources.Contains(key))
                return s_resources[key];
            return null;
        }

        /// <summary>
        /// Gets all the workspace converters defined in the field provider.
        /// </summary>
        public static List<WorkspaceConverter> GetWorkspaceConverters()
        {
            List<WorkspaceConverter> converters = new List<WorkspaceConverter>();
            // Only the directly merged dictionaries are walked, not dictionaries nested inside
            // them.
            foreach (ResourceDictionary dictionary in s_resources.MergedDictionaries)
            {
                foreach(var value in dictionary.Values)
                {
                    if (value is WorkspaceConverter)
                        converters.Add(value as WorkspaceConverter);
                }
            }
            return converters;
        }
    }
}
