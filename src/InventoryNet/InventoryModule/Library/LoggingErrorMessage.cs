/*
 * Appends one timestamped line of module, method and message to a per-day log file in the given
 * folder, creating the folder first if needed.
 */
using System;
using System.IO;

namespace LoggingErrorMessage
{
    public static class LoggingErrorMessage
    {
        #region Log
        public static void WriteErrorLog(string folder, string module, string method, string message)
        {
            Directory.CreateDirectory(folder);
            // The folder is joined by plain concatenation, so it needs a trailing separator.
            File.AppendAllText(folder + "ErrorLog_" + DateTime.Now.ToString("yyyyMMdd") + ".txt",
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + module + " " + method + ": " + message + Environment.NewLine);
        }
        #endregion
    }
}
