using System;
using System.Diagnostics;

namespace Torvolia.Quizocalypse.Utility
{
    /// <summary>
    /// Debug log shared by the whole game; messages go to the trace listeners.
    /// </summary>
    public class Logger
    {
        private static Logger _Instance = new Logger();
        public static Logger Instance
        {
            get { return _Instance; }
        }

        public void Log(string message)
        {
            Trace.WriteLine(message);
        }

        /// <summary>
        /// Logs a message with its detail on the same line.
        /// </summary>
        public void Log(string message, string detail)
        {
            Log(message + ": " + detail);
        }
    }
}
