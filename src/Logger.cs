/*
 * Appends timestamped lines to a fixed file path and ignores any write error.
 */
using System;
using System.IO;

namespace DirectConnectVirtualCustomAction
{
    public class Logger
    {
        private string _logPath;

        public Logger(string logPath)
        {
            _logPath = logPath;
        }

        public void Log(string message)
        {
            try
            {
                // Each call opens, appends to and closes the file, creating it if absent, as
                // "time: message".
                File.AppendAllText(_logPath, string.Format("{0}: {1}{2}", DateTime.Now.ToString(), message, Environment.NewLine));
            }
            catch
            {
            }
        }
    }
}
