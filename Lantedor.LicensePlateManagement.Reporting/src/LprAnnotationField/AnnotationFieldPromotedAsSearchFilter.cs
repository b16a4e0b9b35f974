/*
 * Lists the annotation field names that already serve as search filters; IsAlreadyASearchFilter
 * checks a name against them by exact, case-sensitive string equality.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Synergis.Reporting.AutoVu.LprAnnotationField
{
    public static class AnnotationFieldPromotedAsSearchFilter
    {
        public static readonly IEnumerable<string> SearchFilterAnnotationField = new List<string>
        {
            "Vehicle Make",
            "Vehicle Color",
            "Vehicle Type"
        };

        public static bool IsAlreadyASearchFilter(string annotationFieldName)
        {
            return SearchFilterAnnotationField.Contains(annotationFieldName);
        }
    }
}
