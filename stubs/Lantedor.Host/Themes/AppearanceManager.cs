// Stand-in for the host platform's appearance manager (Lantedor.Themes): keeps the chosen theme and the labels it is given.
namespace Lantedor.Themes
{
    public static class AppearanceManager
    {
        /// <summary>The name of the light theme of the SaaS clients.</summary>
        public const string Cremaglace = "Cremaglace";

        public static string CurrentTheme { get; private set; }

        public static string[] Labels { get; private set; } = new string[0];

        public static void Initialize(string theme)
        {
            CurrentTheme = theme;
        }

        public static void InitializeLabels(string passwordLowercase, string passwordMinLength, string passwordMinCharacters, string passwordMaxCharacters,
            string passwordSpecialCharacters, string passwordUppercase, string placeholderDateTime, string formattedMonthDay, string numericError, string emailError)
        {
            Labels = new[] { passwordLowercase, passwordMinLength, passwordMinCharacters, passwordMaxCharacters, passwordSpecialCharacters,
                passwordUppercase, placeholderDateTime, formattedMonthDay, numericError, emailError };
        }

        /// <summary>What ends the label of a command that opens a dialog ("...").</summary>
        public static string LabelEllipsisDelimiter => "...";
    
        /// <summary>Whether the theme is light or dark.</summary>
        public static Lantedor.Themes.Enumerations.ThemeLighting Lighting { get; set; } = Lantedor.Themes.Enumerations.ThemeLighting.Dark;
    }
}
