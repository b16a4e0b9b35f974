/*
 * Bit flags for where a change came from: the user, the program, both, or none.
 */
using System;

namespace Lantedor.Platform.Maps.Editor.Thumbs
{
    [Flags]
    public enum ChangeOrigin
    {
        None = 0,
        User = 1,
        Program = 2,
    }
}
