// Stand-in for the host's markup extension that puts a localised text in XAML: the text of its id, as TLanguage
// answers it.
using System;
using System.Windows.Markup;

namespace Lantedor.Sentinel.Resources
{
    public class TLanguageExtension : MarkupExtension
    {
        public TLanguageExtension(int stringId)
        {
            StringId = stringId;
        }

        public int StringId { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider) => TLanguage.GetString(StringId);
    }
}
