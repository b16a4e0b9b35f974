// Stand-in for the host theme's label styles (Lantedor.Themes.Enumerations.LabelType).
namespace Lantedor.Themes.Enumerations
{
    public enum LabelType
    {
        Normal,
        Warning,
        Alert
    }
}
