// Stand-in for the host platform's image catalogue (splash screen images). The host's images are not in this tree.
namespace Lantedor.Sentinel.Common.Enumerations.Images
{
    public enum SplashScreenImage
    {
        GenLauncher,
    }
}
