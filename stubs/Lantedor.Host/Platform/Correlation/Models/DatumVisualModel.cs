// Stand-in for the host platform's description of how a data source's datums are shown.
using System.Collections.Generic;
using Lantedor.Platform.Correlation.Helpers;

namespace Lantedor.Platform.Correlation.Models
{
    public class DatumVisualModel
    {
        public bool IsVisible { get; set; }
        public FieldTemplate ForegroundColor { get; set; }
        public FieldTemplate Title { get; set; }
        public FieldTemplate Description { get; set; }
        public IconTemplate Icon { get; set; }
        public List<KeyValuePair<string, FieldTemplate>> Fields { get; set; }
        public string ResourceDictionary { get; set; }
    }
}
