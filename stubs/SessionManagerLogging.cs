// Stand-in for the logging and helpers of the installation manager's session manager, which can't be
// had here (see README.md).
using System;
using System.Diagnostics;

namespace torneTec.SessionManager
{
    /// <summary>
    /// Writes log entries through System.Diagnostics.Trace.
    /// </summary>
    public static class SessionManagerLogging
    {
        public static void WriteInfoLogEntry(string message)
        {
            Trace.TraceInformation(message);
        }

        public static void WriteErrorLogEntry(string message)
        {
            Trace.TraceError(message);
        }

        public static void WriteExceptionLogEntry(bool isError, string message, Exception exception)
        {
            string entry = message + Environment.NewLine + exception;
            if (isError)
            {
                Trace.TraceError(entry);
            }
            else
            {
                Trace.TraceWarning(entry);
            }
        }
    }

    /// <summary>
    /// Logs the unhandled exceptions of the application domain.
    /// </summary>
    public static class UnhandledExceptionHandler
    {
        public static void Register()
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
                SessionManagerLogging.WriteExceptionLogEntry(true, "Unhandled exception.", args.ExceptionObject as Exception);
        }
    }
}

namespace torneTec.SessionManager.Services
{
    public static class VersionHelper
    {
        /// <summary>
        /// The four numbers joined with dots, then the version text after a space when it isn't
        /// empty; null when all numbers are zero and the text is empty.
        /// </summary>
        public static string CreateVersionString(int major, int minor, int maintenance, int build, string version)
        {
            bool hasText = !string.IsNullOrEmpty(version);
            if (major == 0 && minor == 0 && maintenance == 0 && build == 0 && !hasText)
            {
                return null;
            }
            string numbers = major + "." + minor + "." + maintenance + "." + build;
            return hasText ? numbers + " " + version : numbers;
        }
    }
}
