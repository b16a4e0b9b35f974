/*
 * Holds RTSP request counters and manages their lifetime. They cover count, error count, average
 * elapsed time and rate for DESCRIBE, GET_PARAMETER, SETUP and ANNOUNCE, plus global and refused
 * totals. Open picks a counter category by role, makes sure it exists, then opens counters into
 * the public properties on a background task. Close disposes whatever is set and nulls it. Which
 * properties end up non-null depends on the role given to Open, so code using them must allow for
 * null. Neither Open nor Close lets an exception reach its caller.
 */
using Lantedor.Diagnostics.Performance;
using Define = Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Threading.Tasks;
using System;
using System.Threading.Tasks;

namespace Lantedor.StreamManagement
{
   public class RtspPerformanceCounters
   {
      #region public properties

      /// <summary>
      /// Every property starts null and is filled by Open's background task or by a caller through
      /// the public setter.
      /// </summary>
      public NumberOfPerformanceCounter DescribeRequestCount { get; set; }
      public NumberOfPerformanceCounter DescribeRequestErrorCount { get; set; }
      public NumberOfPerformanceCounter AnnounceRequestCount { get; set; }
      public NumberOfPerformanceCounter AnnounceRequestErrorCount { get; set; }
      public AverageTimer32PerformanceCounter AnnounceRequestElapsedTime { get; set; }
      public AverageTimer32PerformanceCounter DescribeRequestElapsedTime { get; set; }
      public NumberOfPerformanceCounter GetParameterRequestErrorCount { get; set; }
      public NumberOfPerformanceCounter GetParameterRequestCount { get; set; }
      public AverageTimer32PerformanceCounter GetParameterRequestElapsedTime { get; set; }
      public NumberOfPerformanceCounter SetupRequestCount { get; set; }
      public NumberOfPerformanceCounter SetupRequestErrorCount { get; set; }
      public AverageTimer32PerformanceCounter SetupRequestElapsedTime { get; set; }
      public RateOfCountsPerSecondPerformanceCounter AnnounceRequestRate { get; set; }
      public RateOfCountsPerSecondPerformanceCounter DescribeRequestRate { get; set; }
      public RateOfCountsPerSecondPerformanceCounter SetupRequestRate { get; set; }
      public RateOfCountsPerSecondPerformanceCounter GetParameterRequestRate { get; set; }
      public RateOfCountsPerSecondPerformanceCounter GlobalRequestRate { get; set; }
      public RateOfCountsPerSecondPerformanceCounter GlobalRefusedRequestRate { get; set; }
      public NumberOfPerformanceCounter GlobalRequestCount { get; set; }
      public NumberOfPerformanceCounter GlobalRefusedRequestCount { get; set; }

      #endregion public properties

      #region public methods

      /// <summary>
      /// Disposes each counter that is set and resets it to null, so a second Close finds nothing
      /// left to dispose. A later Open can fill the properties again. An exception from any Dispose
      /// is discarded and ends the sequence at that point, so counters after it keep their
      /// references.
      /// </summary>
      public void Close()
      {
         try
         {
            DescribeRequestCount?.Dispose();
            DescribeRequestCount = null;
            DescribeRequestErrorCount?.Dispose();
            DescribeRequestErrorCount = null;
            DescribeRequestElapsedTime?.Dispose();
            DescribeRequestElapsedTime = null;

            GetParameterRequestErrorCount?.Dispose();
            GetParameterRequestErrorCount = null;
            GetParameterRequestCount?.Dispose();
            GetParameterRequestCount = null;
            GetParameterRequestElapsedTime?.Dispose();
            GetParameterRequestElapsedTime = null;

            SetupRequestCount?.Dispose();
            SetupRequestCount = null;
            SetupRequestErrorCount?.Dispose();
            SetupRequestErrorCount = null;
            SetupRequestElapsedTime?.Dispose();
            SetupRequestElapsedTime = null;

            AnnounceRequestElapsedTime?.Dispose();
            AnnounceRequestElapsedTime = null;
            AnnounceRequestCount?.Dispose();
            AnnounceRequestCount = null;
            AnnounceRequestErrorCount?.Dispose();
            AnnounceRequestErrorCount = null;
            AnnounceRequestRate?.Dispose();
            AnnounceRequestRate = null;
            DescribeRequestRate?.Dispose();
            DescribeRequestRate = null;
            SetupRequestRate?.Dispose();
            SetupRequestRate = null;
            GetParameterRequestRate?.Dispose();
            GetParameterRequestRate = null;

            GlobalRequestRate?.Dispose();
            GlobalRequestRate = null;

            GlobalRequestCount?.Dispose();
            GlobalRequestCount = null;
            GlobalRefusedRequestRate?.Dispose();
            GlobalRefusedRequestRate = null;
            GlobalRefusedRequestCount?.Dispose();
            GlobalRefusedRequestCount = null;
         }
         catch (Exception)
         {
         }
      }

      /// <summary>
      /// Returns as soon as the work is queued with Task.Run, so the properties may still be null
      /// when Open returns. The surrounding catch covers only the scheduling, not errors raised
      /// inside the task. Type.Provider matches no case and opens nothing.
      /// </summary>
      public void Open(Type type)
      {
         try
         {
            // The category step runs before the counters are opened so that Open<T> looks them up
            // after the category has been prepared. For MediaRouter all twenty properties are
            // assigned; for Redirector only four are.
            TaskEx.FireAndForget(Task.Run(() =>
            {
               switch (type)
               {
                  case Type.MediaRouter:
                     CreatePerformanceCountersForMediaRouter();
                     OpenMediaRouterCounters();
                     break;
                  case Type.Redirector:
                     CreatePerformanceCountersForRedirectors();
                     OpenRedirectorCounters();
                     break;
               }
            }));
         }
         catch (Exception)
         {
         }
      }

      #endregion public methods

      #region private methods

      /// <summary>
      /// Asks the shared definitions to recreate the MediaRouter counter category when needed. Any
      /// exception is dropped, so opening proceeds even if the category could not be prepared.
      /// </summary>
      private static void CreatePerformanceCountersForMediaRouter()
      {
         try
         {
            Define.PerformanceCounters.RecreateCounterIfNeeded(typeof(Define.PerformanceCounters.MediaRouter));
         }
         catch (Exception)
         {
         }
      }

      /// <summary>
      /// Same as the MediaRouter variant, but for the Redirectors category.
      /// </summary>
      private static void CreatePerformanceCountersForRedirectors()
      {
         try
         {
            Define.PerformanceCounters.RecreateCounterIfNeeded(typeof(Define.PerformanceCounters.Redirectors));
         }
         catch (Exception)
         {
         }
      }

      /// <summary>
      /// Assigns every one of the twenty properties from the MediaRouter category. With no try
      /// here, an exception from any Open&lt;T&gt; stops the remaining assignments and surfaces
      /// only inside the background task.
      /// </summary>
      private void OpenMediaRouterCounters()
      {
         DescribeRequestCount = Define.PerformanceCounters.MediaRouter.DescribeRequests.Open<NumberOfPerformanceCounter>();         //AKA incoming DESCRIBE requests
         DescribeRequestErrorCount = Define.PerformanceCounters.MediaRouter.DescribeRequestErrors.Open<NumberOfPerformanceCounter>();
         DescribeRequestElapsedTime = Define.PerformanceCounters.MediaRouter.AverageDescribeTime.Open<AverageTimer32PerformanceCounter>(); //AKA DESCRIBE Response time
         DescribeRequestRate = Define.PerformanceCounters.MediaRouter.DescribeRequestRate.Open<RateOfCountsPerSecondPerformanceCounter>(); //Rate of incoming DESCRIBE requests

         GetParameterRequestCount = Define.PerformanceCounters.MediaRouter.GetParameterRequests.Open<NumberOfPerformanceCounter>();         //AKA incoming GET_PARAMETER requests
         GetParameterRequestErrorCount = Define.PerformanceCounters.MediaRouter.GetParameterRequestErrors.Open<NumberOfPerformanceCounter>();
         GetParameterRequestElapsedTime = Define.PerformanceCounters.MediaRouter.AverageGetParameterTime.Open<AverageTimer32PerformanceCounter>(); //AKA GET_PARAMETER Response time
         GetParameterRequestRate = Define.PerformanceCounters.MediaRouter.GetParameterRequestRate.Open<RateOfCountsPerSecondPerformanceCounter>(); //Rate of incoming GET_PARAMETER requests

         SetupRequestCount = Define.PerformanceCounters.MediaRouter.SetupRequests.Open<NumberOfPerformanceCounter>();        //AKA incoming SETUP requests
         SetupRequestErrorCount = Define.PerformanceCounters.MediaRouter.SetupRequestErrors.Open<NumberOfPerformanceCounter>();
         SetupRequestElapsedTime = Define.PerformanceCounters.MediaRouter.AverageSetupTime.Open<AverageTimer32PerformanceCounter>();    //AKA SETUP Response time
         SetupRequestRate = Define.PerformanceCounters.MediaRouter.SetupRequestRate.Open<RateOfCountsPerSecondPerformanceCounter>(); //Rate of incoming SETUP requests

         AnnounceRequestCount = Define.PerformanceCounters.MediaRouter.AnnounceRequests.Open<NumberOfPerformanceCounter>();        //AKA incoming ANNOUNCE requests
         AnnounceRequestErrorCount = Define.PerformanceCounters.MediaRouter.AnnounceRequestErrors.Open<NumberOfPerformanceCounter>();
         AnnounceRequestElapsedTime = Define.PerformanceCounters.MediaRouter.AverageAnnounceTime.Open<AverageTimer32PerformanceCounter>();//AKA ANNOUNCE Response time
         AnnounceRequestRate = Define.PerformanceCounters.MediaRouter.AnnounceRequestRate.Open<RateOfCountsPerSecondPerformanceCounter>(); //Rate of incoming ANNOUNCE requests

         GlobalRequestRate = Define.PerformanceCounters.MediaRouter.GlobalRequestRate.Open<RateOfCountsPerSecondPerformanceCounter>();
         GlobalRefusedRequestRate = Define.PerformanceCounters.MediaRouter.GlobalRefusedRequestRate.Open<RateOfCountsPerSecondPerformanceCounter>();

         GlobalRequestCount = Define.PerformanceCounters.MediaRouter.GlobalRequestCount.Open<NumberOfPerformanceCounter>();
         GlobalRefusedRequestCount = Define.PerformanceCounters.MediaRouter.GlobalRefusedRequestCount.Open<NumberOfPerformanceCounter>();
      }

      /// <summary>
      /// Assigns only the DESCRIBE and SETUP count and elapsed-time properties from the Redirectors
      /// category. The other sixteen keep whatever they held, which is null after construction or
      /// Close.
      /// </summary>
      private void OpenRedirectorCounters()
      {
         DescribeRequestCount = Define.PerformanceCounters.Redirectors.DescribeRequests.Open<NumberOfPerformanceCounter>();            //AKA incoming DESCRIBE requests
         DescribeRequestElapsedTime = Define.PerformanceCounters.Redirectors.AverageDescribeTime.Open<AverageTimer32PerformanceCounter>(); //AKA DESCRIBE Response time

         SetupRequestCount = Define.PerformanceCounters.Redirectors.SetupRequests.Open<NumberOfPerformanceCounter>();         //AKA incoming SETUP requests
         SetupRequestElapsedTime = Define.PerformanceCounters.Redirectors.AverageSetupTime.Open<AverageTimer32PerformanceCounter>();     //AKA SETUP Response time
      }

      #endregion private methods

      /// <summary>
      /// Selects the counter set in Open. MediaRouter and Redirector have cases there; Provider has
      /// none.
      /// </summary>
      public enum Type
      {
         MediaRouter,
         Redirector,
         Provider
      }
   }
}
