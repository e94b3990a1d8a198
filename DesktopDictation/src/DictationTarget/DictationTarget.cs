using System;
using System.Runtime.Serialization.Formatters;
using System.Text;
using System.Security.Policy;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace DesktopDictation.DictationTarget
{
    public class TimestampedStatus
    {
        public TimestampedStatus()
        {
            Status = false;
            LastSet = DateTime.MinValue;
            LastUnset = DateTime.MinValue;
        }

        private bool _status;
        public bool Status
        {
            get
            {
                return _status;
            }
            set
            {
                // Timestamps change only when the status actually changes. Setting the same value
                // again keeps the earlier time.
                if (value && !_status)
                {
                    LastSet = DateTime.UtcNow;
                } 
                else if (!value && _status)
                {
                    LastUnset = DateTime.UtcNow;
                }
                _status = value;
            }
        }

        public DateTime LastSet { get; private set; }

        public DateTime LastUnset { get; private set; }

        public override string ToString()
        {
            StringBuilder statusBuilder = new StringBuilder();
            statusBuilder.Append(_status.ToString());
            if (LastSet != DateTime.MinValue)
            {
                // Prints the set and unset times in the order they happened. Times are UTC.
                if (LastUnset != DateTime.MinValue && LastUnset < LastSet)
                {
                    statusBuilder.Append(LastUnset.ToString("'; Unset @' HH:mm:ss.FFF"));
                }
                statusBuilder.Append(LastSet.ToString("'; Set @' HH:mm:ss.FFF"));
                if (LastUnset > LastSet)
                {
                    statusBuilder.Append(LastUnset.ToString("'; Unset @' HH:mm:ss.FFF"));
                }
            }
            return statusBuilder.ToString();
        }
    }

    /// <summary>
    /// A utility class to be used while dragging around an application window.
    /// If a message is put throug here more than once every five seconds, it will block 
    /// repeated messages of the same time.
    /// </summary>
    class MessageThrottle
    {
        /// <summary>
        /// Should we show a message.
        /// </summary>
        /// <param name="messageCode"></param>
        /// <returns></returns>
        public static bool Go(int messageCode)
        {
            // What was the last message we went through?
            bool go = true;
            // The state is static and unsynchronised, and one code is tracked at a time. With
            // alternating codes A, B, A, nothing is ever suppressed.
            long nowTime = DateTime.Now.Ticks;

            if (lastMessageCode != messageCode)
            {
                // If the message type is different, go!
                lastMessageCode = messageCode;
                lastTime = nowTime;
            }
            else
            {
                // If the time is less than 5 seconds, don't.
                TimeSpan span = new TimeSpan(nowTime - lastTime);
                // The window restarts only when a message passes, so suppressed repeats do not
                // extend it.
                if (span.TotalSeconds < 5)
                {
                    go = false;
                }
                else
                {
                    lastMessageCode = messageCode;
                    lastTime = nowTime;
                }
            }

            return go;
        }

        private static int lastMessageCode = 0;
        private static long lastTime = 0;
    }
}
