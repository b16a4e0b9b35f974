/*
 * Sends exceptions that reach the application domain unhandled to a console notice and an appended
 * error.log entry. Call SetupUnhandledExceptionHandler once, early; each call subscribes again, so
 * every crash would be logged twice.
 */
using System;
using System.IO;

namespace EntityManipulationConsole
{
    public static class ErrorHandling
    {
        public static void SetupUnhandledExceptionHandler()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = (Exception)e.ExceptionObject;
            // Message and stack trace are joined by a newline, so one log entry spans several
            // lines.
            var errMsg = "Unhandled Exception: " + ex.Message + "\n" + ex.StackTrace;

            Console.WriteLine("Error: An unexpected error occurred. Please check the error log for details.");
            Console.WriteLine("Error: Please email the file error.log to Northwind Media technical support.");

            LogError(errMsg);
        }

        public static void LogError(string errorMessage)
        {
            try
            {
                // The path is relative, so the file lands in the current working directory; it is
                // created if absent, and a failed write is only reported, never rethrown.
                File.AppendAllText("error.log", $"{DateTime.Now}: {errorMessage}\n");
            }
            catch (Exception)
            {
                Console.WriteLine("Error: Could not write to error.log");
            }
        }
    }
}
