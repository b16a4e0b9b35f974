using System;
using System.Collections.ObjectModel;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The model view behind an <see cref="EntitiesSelector"/>: the entities the list shows and the
    /// ones selected in it.
    /// </summary>
    public interface IEntitiesSelectorModelView
    {
        /// <summary>The entities shown in the list.</summary>
        ObservableCollection<Guid> Entities { get; set; }

        /// <summary>The entities selected in the list.</summary>
        ObservableCollection<Guid> SelectedEntities { get; }
    }
}
