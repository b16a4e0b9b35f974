using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Controls.Endpoints.Helpers
{
    /// <summary>
    /// URLs match after trimming and lowercasing; a null URL on either side never counts as equal.
    /// </summary>
    public class EndpointItemComparer : IEqualityComparer<EndpointItem>
    {
        public bool Equals(EndpointItem x, EndpointItem y)
        {
            if (x?.URL != null && y?.URL != null && (x.URL.Trim().ToLower().Equals(y.URL.Trim().ToLower()) && x.IsEditable == y.IsEditable))
                if (x.Role.Equals(y.Role))
                    if (x.Server.Equals(y.Server))
                        if (x.Overwritten.Equals(y.Overwritten))
                            return x.IsNew.Equals(y.IsNew);
            return false;
        }

        /// <summary>
        /// Hashes the trimmed, lowercased URL, so two items that Equals treats as equal get
        /// the same hash. A null URL hashes as zero.
        /// </summary>
        public int GetHashCode(EndpointItem obj)
        {
            //xor overriden properties
            var hashEntityUrl = (obj.URL?.Trim().ToLower().GetHashCode() ?? 0) ^ obj.IsEditable.GetHashCode() ^ obj.Role.GetHashCode() ^ obj.Server.GetHashCode() ^ obj.Overwritten.GetHashCode() ^ obj.IsNew.GetHashCode();
            return hashEntityUrl.GetHashCode();
        }
    }
}
