/*
 * Treats two rehydrations as equal when they share runtime type, camera ID, start time and end
 * time.
 */
using System.Collections.Generic;

namespace Lantedor.Playback.Interfaces.Services
{
    public class RehydrationComparer : IEqualityComparer<IRehydration>
    {
        public bool Equals(IRehydration x, IRehydration y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            // Different runtime types, or one null and one not, are unequal; two nulls already
            // returned true through ReferenceEquals.
            if (x?.GetType() != y?.GetType())
            {
                return false;
            }

            return y != null && x != null && x.CameraId.Equals(y.CameraId) && x.StartTime.Equals(y.StartTime) && x.EndTime.Equals(y.EndTime);
        }

        public int GetHashCode(IRehydration obj)
        {
            unchecked
            {
                // Mixes the three fields with multiply-by-397 and XOR, unchecked so overflow wraps
                // instead of throwing.
                var hashCode = obj.CameraId.GetHashCode();
                hashCode = (hashCode * 397) ^ obj.StartTime.GetHashCode();
                hashCode = (hashCode * 397) ^ obj.EndTime.GetHashCode();
                return hashCode;
            }
        }
    }
}
