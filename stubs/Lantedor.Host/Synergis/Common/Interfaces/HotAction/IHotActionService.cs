// Stand-in for the host platform's workspace service that keeps the current user's hot actions (Lantedor.Synergis.Common.Interfaces.HotAction.IHotActionService).
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.HotAction
{
    public interface IHotActionService
    {
        /// <summary>The current user's hot actions; setting it stores the new list.</summary>
        IList<IHotAction> HotActions { get; set; }

        /// <summary>Raised when the current user's hot actions change.</summary>
        event EventHandler HotActionsChanged;
    }
}
