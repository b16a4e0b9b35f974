// Stand-in for WPF's System.Windows.SystemParameters (tests under Mono): the menu drop alignment, held as WPF holds it
// (popups open left-aligned unless set), and the change notice, which nothing raises where there is no desktop.
using System.ComponentModel;

namespace System.Windows
{
    public static class SystemParameters
    {
        private static bool _menuDropAlignment;

#pragma warning disable CS0067 // never raised here
        public static event PropertyChangedEventHandler StaticPropertyChanged;
#pragma warning restore CS0067

        public static bool MenuDropAlignment => _menuDropAlignment;
    }
}
