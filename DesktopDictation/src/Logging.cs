/*
 * Static logging entry point that passes lines to an ILogger sink set from outside; the getter is
 * private, so only this class reads it. With no sink set it throws, except inside a process named
 * devenv, where lines are silently dropped. Exceptions thrown by the sink are swallowed.
 */
using System;
using System.Diagnostics;

namespace DesktopDictation
{
    public class Logging
    {
        public static ILogger Logger
        {
            private get;
            set;
        }

        public static void writeLine(string line)
        {
            if (Logger == null)
            {
                using (Process process = Process.GetCurrentProcess())
                {
                    // The name is lowercased and trimmed before comparing, so a process named "
                    // DevEnv" also matches.
                    if (process.ProcessName.ToLower().Trim() == "devenv")
                    {
                        return;
                    }
                }
                throw new NullReferenceException("DesktopDictation.Logging.Logger is not set");
            }

            try
            {
                Logger.writeLine(line);
            }
            catch (Exception)
            {
            }
        }

        public static void writeLine(string line, Exception ex)
        {
            writeLine("EXCEPTION - " + line + ": " + ex.Message + "\n" + ex.StackTrace);
            if (ex.InnerException != null)
            {
                // Only the first inner exception is written; deeper nested ones are not logged.
                writeLine("INNER EXCEPTION - " + line + ": " + ex.InnerException.Message + "\n" + ex.InnerException.StackTrace);
            }
        }
    }
}
