/*
 * Tells content-change handlers whether the user, rather than code, caused the change.
 */
using System;

namespace Lantedor.Synergis.Tiles.Controls {
    public sealed class ContentChangedEventArgs : EventArgs {
        public ContentChangedEventArgs(bool isUserAction) {
            IsUserAction = isUserAction;
        }

        public bool IsUserAction { get; private set; }
    }
}
