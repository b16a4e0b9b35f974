/*
 * Publishes RTP reception and transmission figures to six counters of the Redirectors category.
 * The constructor opens the counters, creating the category and reopening once if any fails to
 * open, then zeros them. The Set methods write transmission bit rates directly. Update stores each
 * caller's latest reception values under its key in a concurrent dictionary and republishes
 * aggregates computed over all keys. After Dispose, the setters and Update return without writing.
 */
using System;
using System.Collections.Concurrent;
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Performance;
using Lantedor.Network;
using Lantedor.Sentinel.Common.Config.Define;

namespace Lantedor.StreamManagement
{
   /// <summary>
   /// Contains the redirector performance counters for the incoming and outgoing RTP streams.
   /// </summary>
   public sealed class StreamingPerformanceCounter : IDisposable
   {
      #region Public properties

      /// <summary>
      /// Reads the received-bit-rate counter, which holds the last aggregate published by Update,
      /// or 0 after Initialize.
      /// </summary>
      public long IncommingBitRate => m_bitRateReceived.RawValue;

      public long OutgoingBitRate => m_bitRateSent.RawValue;

      #endregion

      private readonly NumberOfPerformanceCounter   m_bitRateReceived;
      private readonly NumberOfPerformanceCounter   m_bitRateSent;
      private readonly NumberOfPerformanceCounter   m_bitRateSentLive;
      private readonly NumberOfPerformanceCounter   m_bitRateSentPlayback;
      private readonly ILogger                      m_logger;
      /// <summary>
      /// Keyed by whatever object the caller passes to Update and Remove. Each entry keeps that
      /// key's latest values, and the published counters are recomputed from all entries.
      /// </summary>
      private readonly ConcurrentDictionary<object, RedirectorStatistics> m_redirectorStatistics;
      private readonly NumberOfPerformanceCounter   m_rtpPacketLost;
      private readonly NumberOfPerformanceCounter   m_rtpPacketReceived;
      private          bool                         m_isDisposed;

      #region Constructors

      public StreamingPerformanceCounter()
      {
         m_logger = GlobalLogManager.CreateInstanceLogger(this);

         m_rtpPacketLost = PerformanceCounters.Redirectors.RtpPacketLost.Open<NumberOfPerformanceCounter>();
         m_rtpPacketReceived = PerformanceCounters.Redirectors.RtpPacketreceived.Open<NumberOfPerformanceCounter>();
         m_bitRateSent = PerformanceCounters.Redirectors.BitRateSent.Open<NumberOfPerformanceCounter>();
         m_bitRateReceived = PerformanceCounters.Redirectors.BitRateReceived.Open<NumberOfPerformanceCounter>();
         m_bitRateSentLive = PerformanceCounters.Redirectors.BitRateSentLive.Open<NumberOfPerformanceCounter>();
         m_bitRateSentPlayback= PerformanceCounters.Redirectors.BitRateSentPlayback.Open<NumberOfPerformanceCounter>();

         // If any counter failed to open, one retry follows: all six are disposed, the category is
         // created and the six are opened again. The result of the second attempt is not checked.
         if (!m_rtpPacketLost.IsOpened   ||
             !m_rtpPacketReceived.IsOpened    ||
             !m_bitRateSent.IsOpened      ||
             !m_bitRateReceived.IsOpened  ||
             !m_bitRateSentLive.IsOpened  ||
             !m_bitRateSentPlayback.IsOpened)
         {
            DisposeCounters();
            CreatePerformanceCounters();
            m_rtpPacketLost = PerformanceCounters.Redirectors.RtpPacketLost.Open<NumberOfPerformanceCounter>();
            m_rtpPacketReceived = PerformanceCounters.Redirectors.RtpPacketreceived.Open<NumberOfPerformanceCounter>();
            m_bitRateSent = PerformanceCounters.Redirectors.BitRateSent.Open<NumberOfPerformanceCounter>();
            m_bitRateReceived = PerformanceCounters.Redirectors.BitRateReceived.Open<NumberOfPerformanceCounter>();
            m_bitRateSentLive = PerformanceCounters.Redirectors.BitRateSentLive.Open<NumberOfPerformanceCounter>();
            m_bitRateSentPlayback = PerformanceCounters.Redirectors.BitRateSentPlayback.Open<NumberOfPerformanceCounter>();
         }

         m_redirectorStatistics = new ConcurrentDictionary<object, RedirectorStatistics>();
         // Writes 0 to all six counters so that each starts from zero for this instance.
         Initialize();
      }
      #endregion

      #region Public methods

      public void Dispose()
      {
         // The flag is set before the counters are disposed so that Set and Update calls see it
         // and return instead of writing to disposed counters.
         m_isDisposed = true;
         DisposeCounters();
      }

      public void Initialize()
      {
         m_bitRateSent.RawValue = 0;
         m_bitRateSentLive.RawValue = 0;
         m_bitRateSentPlayback.RawValue = 0;
         m_rtpPacketLost.RawValue = 0;
         m_bitRateReceived.RawValue = 0;
         m_rtpPacketReceived.RawValue = 0;
      }

      public void Remove(object key)
      {
         // Drops the key's stored values but does not republish the aggregates. The counters keep
         // reflecting that key until the next Update with a value recomputes them without it.
         m_redirectorStatistics.TryRemove(key, out _);
      }

      /// <summary>
      /// Overwrites the sent counter with the given rate converted by a long cast. Exceptions are
      /// logged, not thrown.
      /// </summary>
      public void SetTransmissionBitrate(BitRate transmissionBitrate)
      {
         if (m_isDisposed)
            return;

         try
         {
            m_bitRateSent.RawValue = (long)transmissionBitrate.BitsPerSecond;
         }
         catch (Exception e)
         {
            m_logger.Error?.Trace(e, e.Message);
         }
      }

      /// <summary>
      /// Same as SetTransmissionBitrate, for the live counter.
      /// </summary>
      public void SetLiveTransmissionBitrate(BitRate transmissionBitrate)
      {
         if (m_isDisposed)
            return;

         try
         {
            m_bitRateSentLive.RawValue = (long)transmissionBitrate.BitsPerSecond;
         }
         catch (Exception e)
         {
            m_logger.Error?.Trace(e, e.Message);
         }
      }

      /// <summary>
      /// Same as SetTransmissionBitrate, for the playback counter.
      /// </summary>
      public void SetPlaybackTransmissionBitrate(BitRate transmissionBitrate)
      {
         if (m_isDisposed)
            return;

         try
         {
            m_bitRateSentPlayback.RawValue = (long)transmissionBitrate.BitsPerSecond;
         }
         catch (Exception e)
         {
            m_logger.Error?.Trace(e, e.Message);
         }
      }

      /// <summary>
      /// Each non-null argument replaces, rather than adds to, that key's stored value, and the
      /// matching counter is then rebuilt from all keys. A null argument leaves both untouched. For
      /// example, if key A reports 4 lost packets and later 6, its entry holds 6, not 10. A key
      /// seen for the first time gets a fresh entry before the values are applied.
      /// </summary>
      public void Update(object key, BitRate? receptionBitRate, long? totalPacketLost, long? totalPacketReceived)
      {
         if (m_isDisposed)
            return;

         if (!m_redirectorStatistics.TryGetValue(key, out RedirectorStatistics redirectorStatistics))
         {
            redirectorStatistics = new RedirectorStatistics();
            m_redirectorStatistics[key] = redirectorStatistics;
         }

         if (receptionBitRate.HasValue)
         {
            redirectorStatistics.ReceptionBitRate = receptionBitRate.Value;
            var receptionBitRateSum = m_redirectorStatistics.GetReceptionBitRateSum();
            SetReceptionBitRate(receptionBitRateSum);
         }

         if (totalPacketLost.HasValue)
         {
            redirectorStatistics.TotalPacketLost = totalPacketLost.Value;
            var packetLostSum = m_redirectorStatistics.GetPacketLostSum();
            SetPacketLost(packetLostSum);
         }

         if (totalPacketReceived.HasValue)
         {
            redirectorStatistics.TotalPacketReceived = totalPacketReceived.Value;
            var packetReceivedSum = m_redirectorStatistics.GetPacketReceivedSum();
            SetPacketReceived(packetReceivedSum);
         }
      }
      #endregion

      #region Private methods

      /// <summary>
      /// Creates the Redirectors category. Any exception is dropped, so the constructor reopens the
      /// counters whether or not creation succeeded.
      /// </summary>
      private static void CreatePerformanceCounters()
      {
         try
         {
            PerformanceCounters.CreateCounter(typeof(PerformanceCounters.Redirectors));
         }
         catch (Exception)
         {
         }
      }

      /// <summary>
      /// Disposes all six counters without null checks. Called from the constructor's retry and
      /// from Dispose.
      /// </summary>
      private void DisposeCounters()
      {
         m_bitRateSent.Dispose();
         m_bitRateSentLive.Dispose();
         m_bitRateSentPlayback.Dispose();
         m_rtpPacketLost.Dispose();
         m_bitRateReceived.Dispose();
         m_rtpPacketReceived.Dispose();
      }

      /// <summary>
      /// Writes the lost-packet aggregate computed in Update. The flag is checked again here, and
      /// errors are logged rather than thrown.
      /// </summary>
      private void SetPacketLost(long numberOfPacket)
      {
         if (m_isDisposed)
            return;

         try
         {
            m_rtpPacketLost.RawValue = numberOfPacket;
         }
         catch (Exception e)
         {
            m_logger.Error?.Trace(e, e.Message);
         }
      }

      private void SetPacketReceived(long numberOfPacket)
      {
         if (m_isDisposed)
            return;

         try
         {
            m_rtpPacketReceived.RawValue = numberOfPacket;
         }
         catch (Exception e)
         {
            m_logger.Error?.Trace(e, e.Message);
         }
      }

      private void SetReceptionBitRate(BitRate receptionBitrate)
      {
         if (m_isDisposed)
            return;

         try
         {
            m_bitRateReceived.RawValue = (long)receptionBitrate.BitsPerSecond;
         }
         catch (Exception e)
         {
            m_logger.Error?.Trace(e, e.Message);
         }
      }

      #endregion
   }
}
