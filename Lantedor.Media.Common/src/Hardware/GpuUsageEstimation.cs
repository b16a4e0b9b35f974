/*
 * Immutable pair of an estimated usage percentage and a message that stays empty unless a default
 * was used.
 */
namespace Lantedor.Media.Common.Hardware
{
    public class GpuUsageEstimation
    {
        public readonly double Value;
        public readonly string Message;

        public GpuUsageEstimation(double value, string message)
        {
            Value = value;
            Message = message;
        }
    }
}
