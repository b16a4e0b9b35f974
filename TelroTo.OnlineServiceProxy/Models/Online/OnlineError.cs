namespace TelroTo.OnlineServiceProxy.Models.Online
{
    /// <summary>One error in the error body of a service answer.</summary>
    public class OnlineError
    {
        public int ErrorCode { get; set; }
        public string Message { get; set; }
    }
}
