// Stand-in for WPF's System.Windows.Application (tests under Mono): there is no running application.
using System.Collections;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application : DispatcherObject
    {
        /// <summary>The application belongs to the dispatcher of the thread that creates it (one is made for it).</summary>
        public Application()
        {
            Dispatcher.CurrentDispatcher.VerifyAccess();
        }

        /// <summary>No application runs where there is no WPF.</summary>
        public static Application Current => null;

        public IDictionary Properties { get; } = new Hashtable();

        public Window MainWindow { get; set; }

        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();

#pragma warning disable CS0067 // no dispatcher runs the application here
        public event DispatcherUnhandledExceptionEventHandler DispatcherUnhandledException;
#pragma warning restore CS0067

        public void Shutdown() { }

        protected virtual void OnStartup(StartupEventArgs e) { }

        protected virtual void OnExit(ExitEventArgs e) { }
    }
}
