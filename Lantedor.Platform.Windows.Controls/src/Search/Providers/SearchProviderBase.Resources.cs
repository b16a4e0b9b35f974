using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Search.Providers
{
    public abstract partial class SearchProviderBase
    {
        /// <summary>The field templates the fields look up (the cardholder picture, date and name search fields), taken from the application's resources when it defines them.</summary>
        private static readonly string[] s_fieldTemplateKeys = { "CardholderPictureConverter", "DateSearchField", "NameSearchField" };

        /// <summary>
        /// Fills the resource dictionary with the field templates the application defines; a key it lacks stays out, and its field keeps the default template.
        /// </summary>
        private void InitializeResources()
        {
            foreach (var key in s_fieldTemplateKeys)
            {
                if (!m_resourceDictionary.Contains(key) && Application.Current?.TryFindResource(key) is DataTemplate template)
                {
                    m_resourceDictionary.Add(key, template);
                }
            }
        }
    }
}
