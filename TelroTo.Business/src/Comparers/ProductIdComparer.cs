/*
 * Sorts product ids by their position in a fixed list, so ids earlier in _orderedProductIds come
 * first and ids not in it come last.
 */
using System;
using System.Collections.Generic;
using TelroTo.Common.Constants;

namespace TelroTo.Business.Comparers
{
    public class ProductIdComparer : IComparer<Guid>
    {
        public int Compare(Guid x, Guid y)
        {
            int index1 = Array.IndexOf(_orderedProductIds, x);
            int index2 = Array.IndexOf(_orderedProductIds, y);

            // Two unlisted ids compare equal, so their relative order is left to the sort that
            // uses this comparer.
            if (index1 == -1 && index2 == -1)
                return 0;

            if (index1 == -1)
                return 1;

            if (index2 == -1)
                return -1;

            if (index1 > index2)
                return 1;
            if (index1 < index2)
                return -1;
           
            return 0;
        }

        /// <summary>
        /// Guid.Empty is listed last, so an empty id sorts after every named product but before any
        /// unlisted id.
        /// </summary>
        private readonly Guid[] _orderedProductIds = new[]
        {
            ProductIds.LorleTro,
            ProductIds.LantedorSelfUpdater,
            ProductIds.SystemAvailabilityMonitor,
            ProductIds.StreamvaultControlPanel,
            ProductIds.SecurityCenter,
            ProductIds.SecurityCenterSdk,
            ProductIds.SecurityCenterMobile,
            ProductIds.Patroller,
            ProductIds.Windows,
            ProductIds.Talrorix,
            Guid.Empty
        };
    }
}
