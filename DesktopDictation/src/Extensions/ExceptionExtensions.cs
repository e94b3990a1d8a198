/*
 * Logs the message together with the exception through Logging.writeLine.
 */
using System;

namespace DesktopDictation.Extensions
{
    public static class ExceptionExtensions
    {
        public static void WriteToLog(this Exception ex, string message)
        {
            Logging.writeLine(message, ex);
        }
    }
}
