// Stand-in for the host platform's presentation settings of a client application.

namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    public class PresentationSettings
    {
        /// <summary>Whether printed pictures keep the raw file rather than the displayed bitmap.</summary>
        public bool KeepRawImage { get; set; }
    }
}
