using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.LicensePlateManagement.Interfaces;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.LoadingRanges
{
    /// <summary>
    /// Represents a collection of pending requests to retrieve images for a range of lpr events.
    /// The actual retrieval of the images happens in the <see cref="LprLazyImageLoader"/>.
    /// </summary>
    public class LazyLoadRequestLookup : ILazyLoadRequestLookup
    {

        #region Fields

        /// <summary>
        /// Maps each request id to the event ids it covers, so one event can be in several requests
        /// at once.
        /// </summary>
        private readonly Dictionary<int, HashSet<Guid>> m_requestLookup;
        private int m_currentIndex;

        #endregion

        #region Constructors

        public LazyLoadRequestLookup()
        {
            m_requestLookup = new Dictionary<int, HashSet<Guid>>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds an entry of lpr data to the collection of pending lazy load requests.
        /// </summary>
        /// <param name="plateReadInfo">The data needed to retrieve images for an lpr event.</param>
        /// <returns>The request id.</returns>
        public int AddEntry(ICollection<PlateReadInfo> plateReadInfo)
        {
            // A null collection is never stored and returns -1, which IsPendingRequest never
            // matches.
            if (plateReadInfo is null){ return -1;}
            // Ids start at 1 and only increase, so 0 and -1 never name a real request. Clear does
            // not reset the counter, so an old id is never reused.
            m_requestLookup.Add(++m_currentIndex, new HashSet<Guid>(plateReadInfo.Select(p => p.Id)));
            return m_currentIndex;
        }

        /// <summary>
        /// Gets whether an lpr event has a pending image query.
        /// </summary>
        /// <param name="eventId">The lpr event Id.</param>
        /// <returns>True if an image set for the lpr event is currently being queried. Otherwise, false.</returns>
        public bool IsQueried(Guid eventId)
        {
            // This scans every pending request on each call, so its cost grows with the number of
            // requests in flight.
            return m_requestLookup.Any(request => request.Value.Contains(eventId));
        }

        /// <summary>
        /// Gets whether a request is pending.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <returns>True if there is a pending request with the specified id, otherwise, false.</returns>
        public bool IsPendingRequest(int requestId)
        {
            return m_requestLookup.ContainsKey(requestId);
        }

        /// <summary>
        /// Removes a request from the list of pending requests.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <returns>True if the request was found and removed. Otherwise, false.</returns>
        public bool RemoveEntry(int requestId)
        {
            if (!m_requestLookup.ContainsKey(requestId))
            {
                return false;
            }

            m_requestLookup.Remove(requestId);

            return true;
        }

        /// <summary>
        /// Empties the lookup but leaves the id counter alone, so requests already in flight see
        /// themselves as cancelled.
        /// </summary>
        public void Clear()
        {
            m_requestLookup.Clear();
        }

        #endregion
    }
}
