/*
 * Holds stream reception settings as plain read-write properties. The class is consumed through
 * IStreamReceptionParameters, and its eleven [DataMember] properties are what data-contract
 * serialization reads and writes.
 */
using System.Runtime.Serialization;

namespace Lantedor.StreamManagement.Configuration
{
   /// <summary>
   /// Only members marked [DataMember] take part in data-contract serialization, so a new property
   /// added without the attribute would be left out of serialized data.
   /// </summary>
   [DataContract]
   public sealed class StreamReceptionParameters : IStreamReceptionParameters
   {
      #region Public Properties

      [DataMember]
      public int ConcurrentReceiveAsync { get; set; }

      [DataMember]
      public bool CopyReceptionBuffer { get; set; }

      [DataMember]
      public int TimestampingFrequency { get; set; }

      [DataMember]
      public int MulticastLoopback { get; set; }

      [DataMember]
      public int MulticastTimeToLive { get; set; }

      [DataMember]
      public int NetworkReaderBufferSize { get; set; }

      [DataMember]
      public int InitialReceptionCheckTimeout { get; set; }

      [DataMember]
      public int ReceptionCheckTimeout { get; set; }

      [DataMember]
      public int SocketReceiveBufferSize { get; set; }

      [DataMember]
      public int StatsTrigger { get; set; }

      [DataMember]
      public bool UseReceptionStatistics { get; set; }
      #endregion Public Properties
   }
}
