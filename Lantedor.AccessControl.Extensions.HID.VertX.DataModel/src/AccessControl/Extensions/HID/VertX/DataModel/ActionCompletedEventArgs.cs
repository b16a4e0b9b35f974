using System;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Actions;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>A VertX specific action the host asked for has ended.</summary>
    public class ActionCompletedEventArgs : EventArgs
    {
        public VertXSpecificActionType CompletedAction { get; set; }

        public bool CompletedSuccessfully { get; set; }
    }
}
