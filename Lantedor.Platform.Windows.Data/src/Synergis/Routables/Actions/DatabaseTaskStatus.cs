/*
 * Progress of a database task from not started, through in progress, to success or failure, each
 * with a display resource id.
 */
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public enum DatabaseTaskStatus
    {
        [Enumeration(ResourceId = 3692)]
        NotStarted,
        [Enumeration(ResourceId = 1642)]
        InProgress,
        [Enumeration(ResourceId = 1301)]
        CompletedSuccess,
        [Enumeration(ResourceId = 1302)]
        CompletedFailed
    }
}
