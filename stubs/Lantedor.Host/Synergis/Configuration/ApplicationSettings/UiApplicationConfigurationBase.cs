// Stand-in for the host platform's configuration of a client application with a user interface.

namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    public abstract class UiApplicationConfigurationBase : ApplicationConfigurationBase
    {
        public PresentationSettings Presentation { get; set; }
    }
}
