/*
 * Runs the TelroTo service in one of two ways: under the Windows service control manager, or from
 * a console with a single "-console" or "-c" argument, where it keeps running until F12 is
 * pressed. A logger is set up first, and the unhandled-exception handler then writes through it.
 */
using Lantedor.Diagnostics.Logging;
using System;
using System.ServiceProcess;
using System.Threading;

namespace LorleTro
{
    static class TelroToMain
    {
        #region Constants
        private const string CONSOLE_MODE_LONG = "-console";
        private const string CONSOLE_MODE_SHORT = "-c";
        private const string CONSOLE_MODE_STARTING_MSG = "Starting Service...";
        private const string CONSOLE_MODE_STOP_INSTRUCTIONS = "Service running, press F12 to exit";
        #endregion

        #region Service Logger
        private static IInstanceLogger m_logger;
        #endregion

        /// <summary>
        /// Logs any crash as fatal: a real Exception goes through the exception overload, and any
        /// other thrown object is logged as its ToString text.
        /// </summary>
        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception)
            {
                m_logger.TraceFatal((Exception)e.ExceptionObject);
                return;
            }

            m_logger.TraceFatal(e.ExceptionObject.ToString());
        }

        static void Main(string[] args)
        {
            // If logger creation returns null, NullLogger is used instead, so the handler
            // registered next always has a logger to call.
            m_logger = GlobalLogManager.CreateInstanceLogger(typeof(TelroToMain), "TelroToMain") ?? GlobalLogManager.NullLogger;
            
            // Catch unhandled exceptions and log them
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

            // One argument that is not a console flag ends the program without starting anything;
            // any other count of arguments runs the Windows service.
            if (args.Length == 1)
            {
                // ToLower makes the flag check ignore case, so "-C" or "-Console" also select
                // console mode.
                if (args[0].ToLower().Equals(CONSOLE_MODE_LONG) || args[0].ToLower().Equals(CONSOLE_MODE_SHORT))
                {
                    var service = new TelroTo();
                    Console.WriteLine(CONSOLE_MODE_STARTING_MSG);
                    // This calls TelroTo.Start directly on the main thread, not through OnStart.
                    service.Start();
                    Console.WriteLine(CONSOLE_MODE_STOP_INSTRUCTIONS);
                    // KeyAvailable is checked first, so ReadKey only runs when a key is waiting
                    // and never blocks. Keys other than F12 are read and ignored, and the loop
                    // checks again every 100 ms.
                    while (!Console.KeyAvailable || Console.ReadKey(true).Key != ConsoleKey.F12)
                    {
                        Thread.Sleep(100);
                    }
                    service.Stop();
                }
            }
            else
            {
                ServiceBase.Run(new TelroTo());
            }
        }
    }
}
