/*
 * The same five states and values as RestSdkState, from Unknown (0) to NoDirectorySpecified (4).
 */
namespace TelroTo.Common
{
    public enum ScRestState
    {
        Unknown = 0,
        Working = 1,
        Unauthorized = 2,
        Down = 3,
        NoDirectorySpecified = 4,
    }
}
