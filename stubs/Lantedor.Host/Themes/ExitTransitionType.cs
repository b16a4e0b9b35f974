// Stand-in for the host platform's kinds of exit animation of an element (Lantedor.Themes.ExitTransitionType).
namespace Lantedor.Themes
{
    public enum ExitTransitionType
    {
        None,
        FadeOut,
        SlideOut,
        Left,
        SlideLeftFade,
    }
}
