// Stand-in for the host media stack's error of a media extension (Lantedor.Media.MediaExtensions.MediaExtensionException).
using System;

namespace Lantedor.Media.MediaExtensions
{
    [Serializable]
    public class MediaExtensionException : Exception
    {
        public MediaExtensionException(string message)
            : base(message)
        {
        }
    }
}
