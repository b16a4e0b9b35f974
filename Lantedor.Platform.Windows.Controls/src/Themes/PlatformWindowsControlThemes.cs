using Lantedor.Themes;

namespace Lantedor.Platform.Windows.Controls.Themes
{
    /// <summary>
    ///     PlatformWindowsControlThemes class registers the Dictionary Themes for Platform.Windows.Controls package
    /// </summary>
    internal class PlatformWindowsControlThemes : ThemeExtender
    {
        /// <summary>
        /// Runs once, when the type is first used; calling the empty Initialize is enough to
        /// trigger it.
        /// </summary>
        static PlatformWindowsControlThemes()
        {
            // Add themes
            try
            {
                // Any exception while adding themes is swallowed, so one failing AddTheme skips
                // the themes that come after it without any error being raised.
                AddTheme(new Theme("PwcPianoGlass", "Lantedor.Platform.Windows.Controls;;;Component\\Themes\\PianoGlass", "Resources.xaml", "SkinDark.xaml", "SkinDark.xaml", "PianoGlass"));
                AddTheme(new Theme("PwcSwiftGoat", "Lantedor.Platform.Windows.Controls;;;Component\\Themes\\SwiftGoat","Resources.xaml", "ResourcesDark.xaml", "ResourcesLight.xaml", "SwiftGoat"));
                AddTheme(new Theme("PwcCremaglace", "Lantedor.Platform.Windows.Controls;;;Component\\Themes\\Cremaglace", "Resources.xaml", "ResourcesDark.xaml", "ResourcesLight.xaml", "Cremaglace"));
            }
            catch{}
        }

        /// <summary>
        ///     Initializes this instance. Is actually an empty function, used for initialize static.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}
