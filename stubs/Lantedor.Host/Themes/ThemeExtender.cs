// Stand-in for the host platform's base of the classes through which a library adds its skins to the application's themes (Lantedor.Themes.ThemeExtender).
using System;
using System.Collections.Generic;

namespace Lantedor.Themes
{
    public abstract class ThemeExtender
    {
        private static readonly List<Theme> s_themes = new List<Theme>();
    
        /// <summary>The themes added so far.</summary>
        public static IReadOnlyList<Theme> Themes
        {
            get { lock (s_themes) return s_themes.ToArray(); }
        }
    
        /// <summary>Adds a theme; a theme of the same name is replaced.</summary>
        protected static void AddTheme(Theme theme)
        {
            if (theme == null)
                throw new ArgumentNullException(nameof(theme));
            lock (s_themes)
            {
                s_themes.RemoveAll(t => t.Name == theme.Name);
                s_themes.Add(theme);
            }
        }
    }
}
