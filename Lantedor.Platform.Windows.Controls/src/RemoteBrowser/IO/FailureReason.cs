using System;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser.IO
{
    /// <summary>
    /// Why a <see cref="ContextSnapshot"/> is not valid. A set of flags: the reasons for the user name and the
    /// password are combined into one value.
    /// </summary>
    [Flags]
    public enum FailureReason
    {
        None = 0,
        PathRequired = 1,
        InvalidPath = 2,
        InvalidFileFormat = 4,
        InvalidCredentials = 8
    }
}
