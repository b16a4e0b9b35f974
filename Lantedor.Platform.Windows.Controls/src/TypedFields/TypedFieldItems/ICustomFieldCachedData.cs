using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// A custom field item whose value has data kept apart from the entity (e.g. a picture in the server file cache):
    /// the data is loaded from, and saved back to, the entity that owns the field.
    /// </summary>
    public interface ICustomFieldCachedData
    {
        /// <summary>The entity the data was loaded from; null until InitializeExtraData or UpdateExtraData.</summary>
        ICustomFieldEntity EntityProvider { get; }

        /// <summary>Loads the data of the entity's field.</summary>
        void InitializeExtraData(ICustomFieldEntity entityProvider);

        /// <summary>Loads the data of the entity's field, then stores the item's current data for it.</summary>
        void UpdateExtraData(ICustomFieldEntity entityProvider);

        /// <summary>Writes the item's data to its entity.</summary>
        void SaveExtraData();
    }
}
