// Stand-in for the host platform's theme lighting (light or dark theme).
namespace Lantedor.Themes.Enumerations
{
    public enum ThemeLighting
    {
        Dark,
        Light,
    }
}
