using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser
{
    /// <summary>
    /// Placeholder child shown under an unexpanded folder. It has no parent and no owner.
    /// </summary>
    public sealed class RemoteDummy : RemoteFolder
    {
        public RemoteDummy()
            : base(null, null, false)
        {
            Name = TLanguage.GetString(632);
            // Simulate a loading operation in order to show an animated image.
            LoadingCountdown = 1;
        }
    }
}
