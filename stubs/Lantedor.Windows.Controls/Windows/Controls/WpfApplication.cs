// Stand-in for the host platform's WPF toolkit (Lantedor.Windows.Controls): the application base
// class with its single-instance check.
using System;
using System.Reflection;
using System.Threading;
using System.Windows;
using Lantedor.Utils;

namespace Lantedor.Windows.Controls
{
    public class WpfApplication : Application
    {
        private Mutex m_singleInstanceMutex;

        /// <summary>
        /// True when no other process of this application (same entry assembly name) holds the
        /// single-instance mutex; this process then holds it until it exits.
        /// </summary>
        protected bool VerifySingleInstance()
        {
            if (m_singleInstanceMutex != null)
            {
                return true;
            }

            Assembly assembly = Assembly.GetEntryAssembly() ?? GetType().Assembly;
            string mutexName = "Local\\" + assembly.GetName().Name + ".SingleInstance";
            try
            {
                bool createdNew;
                var mutex = new Mutex(true, mutexName, out createdNew);
                if (!createdNew)
                {
                    mutex.Dispose();
                    return false;
                }

                m_singleInstanceMutex = mutex;
                return true;
            }
            catch (Exception exception) when (exception is UnauthorizedAccessException || exception is WaitHandleCannotBeOpenedException || exception is System.IO.IOException)
            {
                throw new CannotStartSingleInstanceException(mutexName, exception);
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (m_singleInstanceMutex != null)
            {
                m_singleInstanceMutex.ReleaseMutex();
                m_singleInstanceMutex.Dispose();
                m_singleInstanceMutex = null;
            }

            base.OnExit(e);
        }
    }
}
