/*
 * Value key made from a product Guid and an update number, where equality requires both to match.
 * The == and != operators both go through Equals.
 */
using System;

namespace TelroTo.Business.Model.Updates
{
    public struct UpdateIdentifier : IEquatable<UpdateIdentifier>
    {
        public UpdateIdentifier(Guid productId, int updateId)
        {
            ProductId = productId;
            UpdateId = updateId;
        }

        public UpdateIdentifier(Update update)
        {
            if (update == null)
            {
                // Only this constructor rejects null; the Guid-and-number constructor accepts any
                // values.
                throw new ArgumentNullException("update");
            }

            ProductId = update.ProductId;
            UpdateId = update.Id;
        }

        public Guid ProductId { get; }
        public int UpdateId { get; }

        public bool Equals(UpdateIdentifier other)
        {
            // Example: (P, 3) equals (P, 3) but differs from (P, 4) or from (Q, 3).
            return ProductId.Equals(other.ProductId) && UpdateId == other.UpdateId;
        }

        public static bool operator ==(UpdateIdentifier identifier1, UpdateIdentifier identifier2)
        {
            return identifier1.Equals(identifier2);
        }

        public static bool operator !=(UpdateIdentifier identifier1, UpdateIdentifier identifier2)
        {
            return !(identifier1 == identifier2);
        }
    }
}
