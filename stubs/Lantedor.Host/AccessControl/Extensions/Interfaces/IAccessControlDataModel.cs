// Stand-in for the host platform's access control data model (the role's view of its entities).
using System;
using Lantedor.AccessControl.Core.Interfaces;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.Interfaces
{
    public interface IAccessControlDataModel
    {
        /// <summary>Whether the role's licence holds the item; <paramref name="count"/> is how many it allows.</summary>
        bool IsLicensed(ExtensionLicenseItemType item, out int count);

        /// <summary>Entity changes of the directory, grouped per batch.</summary>
        event Action<EntityUpdatesGroupedBatch> Updates;

        /// <summary>The cardholder group of that id; null when the id is no cardholder group (a cardholder, or unknown).</summary>
        Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOCardholderGroup GetCardholderGroup(Guid cardholderGroup);
    }
}
