// Stand-in for the host platform's custom-field display settings (file "GeneralSettings"). No configuration file exists
// here: the values are the attributes' defaults (groups collapsed only when more than 10 fields are shown in all).
using Lantedor.Configuration;

namespace Lantedor.Synergis.Configuration.Settings.Sections
{
    public class CustomFieldsSection
    {
        [ConfigurationProperty(DefaultValue = false)]
        public bool CollapseGroups { get; set; }

        [ConfigurationProperty(DefaultValue = 10)]
        public int CollapseGroupsIfMoreThanXTotalFields { get; set; }
    }
}
