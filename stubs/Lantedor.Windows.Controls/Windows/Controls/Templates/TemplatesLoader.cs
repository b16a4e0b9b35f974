// Stand-in for the host platform's WPF toolkit template loader (Lantedor.Windows.Controls.Templates): the toolkit's
// templates are not in this tree, so there is nothing to load.
namespace Lantedor.Windows.Controls.Templates
{
    public static class TemplatesLoader
    {
        public static bool IsLoaded { get; private set; }

        public static void LoadTemplates()
        {
            IsLoaded = true;
        }
    }
}
