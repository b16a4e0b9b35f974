namespace Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS
{
    /// <summary>A line the channel traces (what it sent or received, or what happened to it).</summary>
    public class TraceEvent
    {
        public TraceEvent(string message)
        {
            Message = message;
        }

        public string Message { get; }

        public override string ToString() => Message;
    }
}
