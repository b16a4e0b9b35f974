// Stand-in for the host platform's configuration page presenter that holds several entities (it reports which one is shown).
using System;

namespace Lantedor.Platform.Interfaces.UI.Pages
{
    public interface IMultipleEntitiesContainerPagePresenter
    {
        /// <summary>Raised when the page shows another of its entities.</summary>
        event EventHandler InternalEntityChanged;

        /// <summary>Raised when the page asks for its context menu.</summary>
        event EventHandler ContextMenuRequested;
    }
}
