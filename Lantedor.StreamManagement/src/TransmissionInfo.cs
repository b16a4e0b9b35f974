using System;
using System.Net;
using System.Net.NetworkInformation;
using Lantedor.Net.Streaming.Rtsp;
using Lantedor.Sentinel.Common.Config.Enumerations;

namespace Lantedor.StreamManagement
{
   /// <summary>
   /// Describes where and how one outgoing stream is sent.
   /// </summary>
   public sealed class TransmissionInfo
   {
      #region Public properties

      /// <summary>
      /// Gets or sets the end point.
      /// </summary>
      /// <value>The end point.</value>
      public IPEndPoint EndPoint { get; set; }

      /// <summary>
      /// Gets or sets the physical address of the network interface.
      /// </summary>
      public PhysicalAddress NetworkInterface { get; set; }

      /// <summary>
      /// Gets or sets the session.
      /// </summary>
      /// <value>The session.</value>
      public string Session { get; set; }

      /// <summary>
      /// Gets or sets the stream identifier.
      /// </summary>
      /// <value>The stream identifier.</value>
      public int StreamIdentifier { get; set; }

      /// <summary>
      /// Gets or sets the transport interleaved callback.
      /// </summary>
      /// <value>The transport interleaved callback.</value>
      public IRtspInterleavedSender TcpCallback { get; set; }

      /// <summary>
      /// Gets or sets the transport used by the server.
      /// </summary>
      /// <value>The transport used by the server.</value>
      public NetworkTransports Transport { get; set; }

      /// <summary>
      /// Gets the URI.
      /// </summary>
      /// <value>The URI.</value>
      public Uri Uri { get; private set; }
      /// <summary>
      /// Set to false by the constructor.
      /// </summary>
      public bool ForceUdpBind { get; set; }
      public bool IsLocalNetworkTraffic { get; set; }
      public Version ClientVersion { get; set; }

      /// <summary>
      /// Used for the outgoing interleaved RTSP port
      /// </summary>
      public int RtspPort { get; set; }
      /// <summary>
      /// Used for the Transmission real time protocol port
      /// </summary>
      public int RtpPort { get; set; }

      #endregion Public properties

      #region Constructors

      /// <summary>
      /// Starts with no network interface set (PhysicalAddress.None) and a client version of 1.0
      /// until a caller sets them.
      /// </summary>
      public TransmissionInfo(Uri uri)
      {
         Uri = uri;
         ForceUdpBind = false;
         NetworkInterface = PhysicalAddress.None;
         ClientVersion = new Version(1, 0);
      }

      #endregion Constructors

      public override string ToString()
      {
         // Includes the endpoint, stream id, transport and session only; the URI is left out.
         return $"{EndPoint} - {StreamIdentifier} - {Transport} [{Session}]";
      }
   }
}
