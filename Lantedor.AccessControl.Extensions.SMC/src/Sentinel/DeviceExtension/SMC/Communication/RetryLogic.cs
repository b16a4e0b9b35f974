/*
 * Tracks the failures of one operation and decides whether another attempt is allowed. The
 * decision rests on a failure limit, a deadline, an explicit abort and the kind of errors seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
namespace Lantedor.Sentinel.DeviceExtension.SMC.Communication
{
    public class RetryLogic
    {
        private readonly DateTime m_attemptsDeadlineUtc;
        private readonly int m_maximumFailures;
        private List<Exception> m_exceptions;
        private bool m_isAborted;

        /// <summary>
        /// Inner exceptions of recorded aggregates count separately, since Fail flattens them.
        /// </summary>
        public int FailureCount => m_exceptions?.Count ?? 0;

        public bool HasFailed => m_exceptions != null && m_exceptions.Any();

        /// <summary>
        /// Needs at least one recorded failure, so check HasFailed first.
        /// </summary>
        public Exception LastException => m_exceptions[m_exceptions.Count - 1];

        public bool TryAgain
        {
            get
            {
                // A recorded 400, 404 or 410 response ends retrying for good, whatever the limit
                // or deadline.
                if (m_exceptions != null &&
                    (m_exceptions.OfType<WebException>()
                        .Select(webException => (webException.Response as HttpWebResponse)?.StatusCode)).Any(sc => sc == HttpStatusCode.BadRequest || sc == HttpStatusCode.NotFound || sc == HttpStatusCode.Gone))
                    return false;

                if (m_isAborted)
                    return false;

                // The limit must be exceeded, not just reached: with a maximum of 3, retrying
                // stops once 4 failures are recorded.
                if (FailureCount > m_maximumFailures)
                    return false;

                if (DateTime.UtcNow >= m_attemptsDeadlineUtc)
                    return false;

                return true;
            }
        }

        public void Abort()
        {
            m_isAborted = true;
        }

        public RetryLogic(int maximumFailures, DateTime attemptsDeadlineUtc)
        {
            m_maximumFailures = maximumFailures;
            m_attemptsDeadlineUtc = attemptsDeadlineUtc;
            m_isAborted = false;
        }

        /// <summary>
        /// Creates the list on the first failure and flattens an AggregateException one level into
        /// its inner exceptions.
        /// </summary>
        public void Fail(Exception e)
        {
            if (m_exceptions == null)
                m_exceptions = new List<Exception>();

            if (e is AggregateException)
                m_exceptions.AddRange(((AggregateException)e).InnerExceptions);
            else
                m_exceptions.Add(e);
        }
    }
}
