// Stand-in for WPF's System.Windows.Application (tests under Mono): there is no running application.
using System.Collections;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        /// <summary>No application runs where there is no WPF.</summary>
        public static Application Current => null;

        public Dispatcher Dispatcher => Dispatcher.CurrentDispatcher;

        public IDictionary Properties { get; } = new Hashtable();

        public Window MainWindow { get; set; }

        public void Shutdown() { }

        protected virtual void OnStartup(StartupEventArgs e) { }

        protected virtual void OnExit(ExitEventArgs e) { }
    }
}
