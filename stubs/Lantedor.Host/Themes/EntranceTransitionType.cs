// Stand-in for the host platform's kinds of entrance animation of an element (Lantedor.Themes.EntranceTransitionType).
namespace Lantedor.Themes
{
    public enum EntranceTransitionType
    {
        None,
        FadeIn,
        SlideIn,
        Left,
        SlideLeftFade,
    }
}
