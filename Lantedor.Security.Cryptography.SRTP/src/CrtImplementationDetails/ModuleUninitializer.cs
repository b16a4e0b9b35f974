/*
 * Keeps a stack of cleanup handlers and runs them when the current AppDomain unloads or the
 * process exits. The static constructor builds the single instance, and that instance's
 * constructor hooks SingletonDomainUnload to both events. AddHandler pushes handlers, and the
 * unload routine walks the stack under the same lock, so the most recently added handler runs
 * first.
 */
using System;
using System.Collections;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Security;

namespace CrtImplementationDetails
{
    internal class ModuleUninitializer : Stack
    {
        private static object @lock;

       internal static ModuleUninitializer  _ModuleUninitializer;

        [SecurityCritical]
        static ModuleUninitializer()
        {
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            var handler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit  += handler;
        }

        [PrePrepareMethod]
        [SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            lock (@lock)
            {
                foreach (EventHandler cleanUpRoutine in this)
                {
                    cleanUpRoutine(source, arguments);
                }
            }
        }

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            lock (@lock)
            {
                // Prepares the delegate ahead of time so it is ready to run during unload.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
        }
    }
}
