// Stand-in for the host platform's RTSP client: the outcome of a request sent to a server.
namespace Lantedor.Net.Streaming.Rtsp.Client
{
    public class RtspRequestStatus
    {
        public RtspRequestStatus(int statusCode, string errorMessage)
        {
            StatusCode = statusCode;
            ErrorMessage = errorMessage;
        }

        public int StatusCode { get; }

        /// <summary>The body the server sent with an error status.</summary>
        public string ErrorMessage { get; }
    }
}
