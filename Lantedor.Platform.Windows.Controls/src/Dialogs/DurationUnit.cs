/*
 * Lists the units a duration can be given in, each linked to a localized resource by its
 * attribute.
 */
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls.Dialogs;

public enum DurationUnit
{
    [EnumerationAttribute(ResourceId = 775)]
    Days,
    [EnumerationAttribute(ResourceId = 777)]
    Hours,
    [EnumerationAttribute(ResourceId = 3729)]
    Minutes
}
