/*
 * Returns debug context for an RTSP message event, yielding an empty string when the event or its
 * Message is null.
 */
using Lantedor.Net.Streaming.Rtsp;


namespace Lantedor.StreamManagement.Extensions
{
   static public class RtspMessageReceivedEventArgsExtensions
   {
      public static string GetDebugContext(this RtspMessageReceivedEventArgs self)
      {
         if (self is null)
            return string.Empty;

         var message = self.Message;
         if (message is null)
            return string.Empty;

         return message.GetDebugContext();
      }
   }
}
