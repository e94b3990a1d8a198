using System;
using System.Threading;

namespace DesktopDictation
{
    /// <summary>
    /// Wraps thread and timer entry points so that an exception they let escape is logged instead
    /// of ending the process.
    /// </summary>
    public static class ExceptionSafeDelegates
    {
        public static ThreadStart CreateThreadStart(ThreadStart threadStart)
        {
            return delegate
            {
                try
                {
                    threadStart();
                }
                catch (Exception e)
                {
                    Logging.writeLine("Unhandled exception in thread " + Thread.CurrentThread.Name, e);
                }
            };
        }

        public static TimerCallback CreateTimerCallback(TimerCallback timerCallback)
        {
            return delegate(object state)
            {
                try
                {
                    timerCallback(state);
                }
                catch (Exception e)
                {
                    Logging.writeLine("Unhandled exception in timer callback", e);
                }
            };
        }
    }
}
