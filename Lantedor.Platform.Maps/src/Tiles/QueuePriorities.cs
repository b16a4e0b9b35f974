/*
 * Three queue priority levels from 0 to 2; Normal is an alias for Standard, value 1.
 */
namespace Lantedor.Platform.Maps.Tiles
{
    public enum QueuePriorities
    {
        Expedite = 0,
        Standard = 1,
        Low = 2,
        Normal = Standard,
    }
}
