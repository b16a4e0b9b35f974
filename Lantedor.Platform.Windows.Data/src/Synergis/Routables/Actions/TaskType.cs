/*
 * Kinds of task: Database carries a small icon, while Unknown has no Enumeration attribute.
 */
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public enum TaskType
    {
        Unknown,

        [Enumeration(SmallImage = SmallImage.Task_Database_16x16)]
        Database
    }
}
